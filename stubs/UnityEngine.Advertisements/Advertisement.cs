// Stand-in of the Unity Ads SDK (an ad service): ready once initialized, and a shown video prints
// a line and finishes.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		static bool initialized;

		public static bool isSupported => true;
		public static void Initialize(string pGameId) { initialized = true; }
		public static bool IsReady(string pPlacementId) => initialized;

		public static void Show(string pPlacementId, ShowOptions pOptions)
		{
			Console.WriteLine("[Unity Ads] " + pPlacementId + " shown");
			pOptions?.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
