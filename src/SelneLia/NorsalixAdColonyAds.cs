/*
 * Wraps the AdColony SDK as a rewarded-video provider. InitRvAds picks the platform's ids and
 * subscribes the SDK callbacks. RequestRvAds configures the SDK on its first call, and only once
 * configuration has succeeded does a later call request an ad. ShowRvAds plays the cached ad, and
 * resultAction receives the outcome.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using AdColony;

namespace SelneLia
{
	/// <summary>
	/// AdColony 激励视频广告插件
	/// </summary>
	public class NorsalixAdColonyAds : MonoBehaviour, NorsalixRvAdsBase
	{
		private InterstitialAd adColonyAds;

		private bool isConfigured = false;
		private bool isRequesting = false;
		private bool isConfigProcessing = false;

		[Header("iOS data")]
		public string iOSAppId = string.Empty;
		public string iOSZoneId = string.Empty;
		[Header("GP data")]
		public string gpAppId = string.Empty;
		public string gpZoneId = string.Empty;

		[Header("运行时id")]
		public string appId = "unexpected_platform";
		public string zoneId = "unexpected_platform";
		public int userAge = 14;

		public Action<bool> resultAction {
			get;
			set;
		}

		void Start ()
		{
		}

		/// <summary>
		/// Must run before RequestRvAds so the ids are set and the callbacks are subscribed; each
		/// call subscribes the handlers again.
		/// </summary>
		public void InitRvAds ()
		{
			// On any other platform, appId and zoneId keep their previous values,
			// "unexpected_platform" by default.
			switch (Application.platform) {
			case RuntimePlatform.IPhonePlayer:
				appId = iOSAppId;
				zoneId = iOSZoneId;
				break;
			case RuntimePlatform.Android:
				appId = gpAppId;
				zoneId = gpZoneId;
				break;
			}

			Ads.OnConfigurationCompleted += delegate(List<Zone> f) {
				isConfigProcessing = false;
				// A null or empty zone list leaves isConfigured false, so the next RequestRvAds
				// configures again.
				isConfigured = f != null && f.Count > 0;
			};

			Ads.OnRequestInterstitial += delegate(InterstitialAd f) {
				adColonyAds = f;
				isRequesting = false;
			};

			Ads.OnRequestInterstitialFailedWithZone += delegate(string f) {
				adColonyAds = null;
				isRequesting = false;
			};

			// Closing reports false to resultAction, while OnRewardGranted reports its own result.
			Ads.OnClosed += delegate(InterstitialAd f) {
				adColonyAds = null;
				if (resultAction != null) {
					resultAction (false);
				}
			};

			Ads.OnRewardGranted += delegate(string pId, bool pRes, string pCurrency, int pCount) {
				adColonyAds = null;
				if (resultAction != null) {
					resultAction (pRes);
				}
			};
		}

		//配置adcolony
		void ConfigureAdColony()
		{
			// Prevents overlapping Configure calls; the flag is cleared in
			// OnConfigurationCompleted.
			if (isConfigProcessing)
				return;
			
			isConfigProcessing = true;
			var options = new AppOptions ();
			options.Metadata = new UserMetadata ();
			options.Metadata.Age = userAge;
			options.AdOrientation = AdOrientationType.AdColonyOrientationPortrait;
			Ads.Configure (appId, options, new string[] { zoneId });
		}

		public void RequestRvAds ()
		{
			if (!isConfigured) {
				ConfigureAdColony ();
				return;
			}

			// Keeps at most one request in flight and does not replace an ad that is already
			// cached.
			if (isRequesting || IsRvReady ())
				return;
			
			isRequesting = true;
			Ads.RequestInterstitialAd (zoneId, null);
		}

		public bool IsRvReady ()
		{
			return adColonyAds != null;
		}

		public void ShowRvAds ()
		{
			// Expects IsRvReady to be true; the cached ad is cleared in OnClosed or
			// OnRewardGranted.
			Ads.ShowAd (adColonyAds);
		}
	}
}
