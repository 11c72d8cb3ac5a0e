/*
 * Wraps Google Mobile Ads banner and interstitial ads. Ad ids are picked per platform at runtime,
 * and the SDK is initialized once before any ad is created. InitBanner builds and loads the
 * banner, which ShowBanner, HideBanner, bannerHeight and DestroyBanner then act on, each doing
 * nothing (or returning 0) when no banner exists. InitPageAds builds and loads the interstitial,
 * and IsPageAdsReady starts it lazily. When an interstitial fails to load or is closed, its
 * handlers unsubscribe, destroy it and request a new one, so the next one starts loading right
 * away.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using GoogleMobileAds.Api;

namespace SelneLia
{
	public class NorsalixAdmobAds : MonoBehaviour, NorsalixBannerBase, NorsalixPageAdsBase {
		/// <summary>
		/// Start, InitBanner and InitPageAds all call InitAdsDefaultData, so this flag keeps
		/// MobileAds.Initialize to a single call.
		/// </summary>
		private bool adsInited = false;

		[Header("App Ids")]
		public string iosAppId = string.Empty;
		public string gpAppId = string.Empty;
		/// <summary>
		/// Used unchanged on platforms other than iPhone and Android, such as the Editor, because
		/// the switch in InitAdsDefaultData only overwrites it for those two.
		/// </summary>
		public string appId = "unexpected_platform";

		[Header("Banner Ids")]
		public string iosBannerId = string.Empty;
		public string gpBannerId = string.Empty;
		public string bannerId = "unexpected_platform_banner";

		BannerView bannerView;
		/// <summary>
		/// Read only when InitBanner constructs the BannerView, so changing it later affects only
		/// the next InitBanner call.
		/// </summary>
		public AdPosition curAdPos = AdPosition.Top;
		/// <summary>
		/// Holds the last value bannerHeight returned and is recomputed on every call to it.
		/// </summary>
		private float bannerAdsHeight = 0;

		[Header("Page Ads Ids")]
		public string iosPageAdsId = string.Empty;
		public string gpPageAdsId = string.Empty;
		public string pageAdsId = "unexpected_platform_banner";

		InterstitialAd interstitial;


		#region 初始化

		// Use this for initialization
		void Start () {
			InitAdsDefaultData ();
		}

		void InitAdsDefaultData()
		{
			if (adsInited) {
				return;
			}
			// The flag is set before Initialize is called, so later callers return at the guard
			// above.
			adsInited = true;
			switch (Application.platform)
			{
			case RuntimePlatform.IPhonePlayer:
				appId = iosAppId;
				break;
			case RuntimePlatform.Android:
				appId = gpAppId;
				break;
			}
			MobileAds.Initialize (appId);
		}
		#endregion


		//初始化network，加载ads
		public void InitBanner()
		{
			InitAdsDefaultData ();

			switch (Application.platform)
			{
			case RuntimePlatform.IPhonePlayer:
				bannerId = iosBannerId;
				break;
			case RuntimePlatform.Android:
				bannerId = gpBannerId;
				break;
			}
			// The banner position is taken from curAdPos as it is at this moment.
			bannerView = new BannerView(bannerId, AdSize.Banner, curAdPos);

			// Called when an ad request has successfully loaded.
			bannerView.OnAdLoaded += HandleOnAdLoaded;
			// Called when an ad request failed to load.
			bannerView.OnAdFailedToLoad += HandleOnAdFailedToLoad;
			// Called when an ad is clicked.
			bannerView.OnAdOpening += HandleOnAdOpened;
			// Called when the user returned from the app after an ad click.
			bannerView.OnAdClosed += HandleOnAdClosed;
			// Called when the ad click caused the user to leave the application.
			bannerView.OnAdLeavingApplication += HandleOnAdLeftApplication;

			// This banner request carries an extra key/value pair, while the interstitial request
			// built in InitPageAds carries none.
			AdRequest request = new AdRequest.Builder().AddExtra("color_bg", "9B30FF").Build();

			bannerView.LoadAd(request);
		}

		void HandleOnAdLoaded(object sender, EventArgs args)
		{
			Debug.LogError("XXXXXX admob banner HandleAdLoaded event received");
		}

		void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
		{
			Debug.LogError("XXXXXX admob banner HandleFailedToReceiveAd event received with message: " + args.Message);
		}

		void HandleOnAdOpened(object sender, EventArgs args)
		{
			Debug.LogError("XXXXXX admob banner HandleAdOpened event received");
		}

		void HandleOnAdClosed(object sender, EventArgs args)
		{
			Debug.LogError("XXXXXX admob banner HandleAdClosed event received");
		}

		void HandleOnAdLeftApplication(object sender, EventArgs args)
		{
			Debug.LogError("XXXXXX admob banner HandleAdLeftApplication event received");
		}

		/// <summary>
		/// Returns 0 while no banner exists (before InitBanner or after DestroyBanner); the value
		/// is in pixels, not Unity units.
		/// </summary>
		public float bannerHeight()
		{
			if (bannerView == null)
			{
				bannerAdsHeight = 0;
			}
			else
			{
				bannerAdsHeight = bannerView.GetHeightInPixels();
			}
			return bannerAdsHeight;
		}

		//显示banner
		public void ShowBanner()
		{
			if (bannerView == null)
			{
				return;
			}
			bannerView.Show();
		}

		//隐藏banner
		public void HideBanner()
		{
			if (bannerView == null)
			{
				return;
			}
			bannerView.Hide();
		}

		public void DestroyBanner()
		{
			if (bannerView == null)
			{
				return;
			}
			bannerView.Destroy();
			// With the field cleared, ShowBanner and HideBanner do nothing and bannerHeight
			// returns 0 until InitBanner runs again.
			bannerView = null;
		}



		#region 播放重复广告

		#region 初始重复广告
		public void InitPageAds()
		{
			InitAdsDefaultData();

			switch (Application.platform)
			{
			case RuntimePlatform.IPhonePlayer:
				pageAdsId = iosPageAdsId;
				break;
			case RuntimePlatform.Android:
				pageAdsId = gpPageAdsId;
				break;
			}

			// A new instance is created here. On the reload paths, RemovePageAdsEvents has already
			// destroyed the previous one and set the field to null.
			interstitial = new InterstitialAd(pageAdsId);

			// Create an empty ad request.
			AdRequest request = new AdRequest.Builder().Build();

			// Handlers are attached before LoadAd so this instance's load result reaches them.
			AddPageAdsEvents();

			// Load the interstitial with the request.
			interstitial.LoadAd(request);
		}

		public bool IsPageAdsReady()
		{
			// The first query starts a load and returns false, since a just-created interstitial
			// is not loaded yet.
			if (interstitial == null) {
				InitPageAds ();
				return false;
			}
			return interstitial.IsLoaded();
		}

		public void ShowPageAds()
		{
			interstitial.Show();
		}

		void AddPageAdsEvents()
		{
			interstitial.OnAdLoaded += HandleOnPageAdLoaded;
			interstitial.OnAdFailedToLoad += HandleOnPageAdFailedToLoad;
			interstitial.OnAdOpening += HandleOnPageAdOpened;
			interstitial.OnAdClosed += HandleOnPageAdClosed;
			interstitial.OnAdLeavingApplication += HandleOnPageAdLeftApplication;
		}

		/// <summary>
		/// Detaches every handler that AddPageAdsEvents attached, then destroys the ad and nulls
		/// the field. Callers run this before InitPageAds so the old instance's events cannot reach
		/// the new cycle.
		/// </summary>
		void RemovePageAdsEvents()
		{
			interstitial.OnAdLoaded -= HandleOnPageAdLoaded;
			interstitial.OnAdFailedToLoad -= HandleOnPageAdFailedToLoad;
			interstitial.OnAdOpening -= HandleOnPageAdOpened;
			interstitial.OnAdClosed -= HandleOnPageAdClosed;
			interstitial.OnAdLeavingApplication -= HandleOnPageAdLeftApplication;

			interstitial.Destroy ();
			interstitial = null;
		}

		void HandleOnPageAdLoaded(object sender, EventArgs args)
		{
			Debug.LogError("XXXXXX admob page HandleAdLoaded event received");
		}


		void HandleOnPageAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
		{
			Debug.LogError("XXXXXX admob page HandleFailedToReceiveAd event received with message: " + args.Message);

			// A failed load is replaced at once with a fresh instance and request, with no delay
			// or attempt limit in this code.
			RemovePageAdsEvents ();
			InitPageAds ();
		}

		void HandleOnPageAdOpened(object sender, EventArgs args)
		{
			Debug.LogError("XXXXXX admob page HandleAdOpened event received");
		}

		void HandleOnPageAdClosed(object sender, EventArgs args)
		{
			Debug.LogError("XXXXXX admob page HandleAdClosed event received");

			// Teardown comes first, then NorsalixEvents.pageAdsCloseEvent is raised, and a new
			// interstitial is then loaded for the next show.
			RemovePageAdsEvents ();

			NorsalixEvents.pageAdsCloseEvent ();

			InitPageAds();
		}

		void HandleOnPageAdLeftApplication(object sender, EventArgs args)
		{
			Debug.LogError("XXXXXX admob page HandleAdLeftApplication event received");
		}
		#endregion

		#endregion

	}
}
