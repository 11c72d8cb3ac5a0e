// Stand-in of the AdColony SDK (an ad service): it configures every zone asked for, fills every
// request, and prints a line where a real SDK would show an ad; a shown ad grants its reward.
using System;
using System.Collections.Generic;
using System.Linq;

namespace AdColony
{
	public class Zone
	{
		public string Identifier;
	}

	public class InterstitialAd
	{
		public string ZoneId;
	}

	public class UserMetadata
	{
		public int Age;
	}

	public enum AdOrientationType { AdColonyOrientationPortrait, AdColonyOrientationLandscape }

	public class AppOptions
	{
		public UserMetadata Metadata;
		public AdOrientationType AdOrientation;
	}

	public class AdOptions { }

	public static class Ads
	{
		public static event Action<List<Zone>> OnConfigurationCompleted;
		public static event Action<InterstitialAd> OnRequestInterstitial;
		public static event Action<string> OnRequestInterstitialFailedWithZone;
		public static event Action<InterstitialAd> OnClosed;
		public static event Action<string, bool, string, int> OnRewardGranted;

		public static void Configure(string pAppId, AppOptions pOptions, string[] pZoneIds)
		{
			OnConfigurationCompleted?.Invoke(pZoneIds.Select(z => new Zone { Identifier = z }).ToList());
		}

		public static void RequestInterstitialAd(string pZoneId, AdOptions pOptions)
		{
			OnRequestInterstitial?.Invoke(new InterstitialAd { ZoneId = pZoneId });
		}

		public static void ShowAd(InterstitialAd pAd)
		{
			Console.WriteLine("[AdColony] rewarded video " + pAd.ZoneId + " shown");
			OnRewardGranted?.Invoke(pAd.ZoneId, true, "reward", 1);
			OnClosed?.Invoke(pAd);
		}
	}
}
