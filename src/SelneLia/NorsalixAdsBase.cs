using System;

namespace SelneLia
{
	/// <summary>
	/// A rewarded-video provider. resultAction hears whether the viewer earned the reward.
	/// </summary>
	public interface NorsalixRvAdsBase
	{
		Action<bool> resultAction { get; set; }
		void InitRvAds();
		void RequestRvAds();
		bool IsRvReady();
		void ShowRvAds();
	}

	public interface NorsalixBannerBase
	{
		void InitBanner();
		float bannerHeight();
		void ShowBanner();
		void HideBanner();
		void DestroyBanner();
	}

	public interface NorsalixPageAdsBase
	{
		void InitPageAds();
		bool IsPageAdsReady();
		void ShowPageAds();
	}
}
