/*
 * Shows Unity Ads rewarded videos. InitRvAds picks the game id for the platform and initializes
 * the SDK, IsRvReady checks SDK support and whether the fixed placement is ready, and ShowRvAds
 * plays that placement and reports through resultAction whether the video finished.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

namespace SelneLia
{
	public class UnityAdsProvider : MonoBehaviour, NorsalixRvAdsBase {
		/// <summary>
		/// Placement id shared by IsRvReady and ShowRvAds.
		/// </summary>
		private const string unityAdsName = "rewardedVideo";

		public string iosGameId = string.Empty;
		public string gpGameId = string.Empty;
		public string gameId = "unexpected_platform";


		#region 事件回调
		public Action<bool> resultAction { get; set; }
		#endregion


		#region 初始化
		void Start () {
		}
		#endregion

		#region API
		public void InitRvAds()
		{
			switch (Application.platform)
			{
			case RuntimePlatform.IPhonePlayer:
				gameId = iosGameId;
				break;
			case RuntimePlatform.Android:
				gameId = gpGameId;
				break;
			}
			Advertisement.Initialize (gameId);
		}

		public bool IsRvReady()
		{
			return Advertisement.isSupported && Advertisement.IsReady (unityAdsName);
		}

		public void RequestRvAds()
		{
			if (IsRvReady ()) {
				return;
			}
		}

		public void ShowRvAds()
		{
			ShowOptions options = new ShowOptions {
				resultCallback = pRvResult => 
				{
					if (resultAction != null)
					{
						// Only a Finished result passes true; Skipped and Failed both pass false.
						// If resultAction is null, the result is dropped.
						resultAction(pRvResult == ShowResult.Finished);
					}
				},
			};
			Advertisement.Show(unityAdsName, options);
		}
		#endregion
	}
}
