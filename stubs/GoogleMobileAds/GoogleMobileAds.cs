// Stand-in of the Google Mobile Ads SDK (an ad service): every request is filled unless a test
// makes the next load fail, and it prints a line where a real SDK would show an ad.
using System;

namespace GoogleMobileAds.Api
{
	public static class MobileAds
	{
		/// <summary>For tests: the next load fails.</summary>
		public static bool failNextLoad;
		public static void Initialize(string pAppId) { }
	}

	public enum AdPosition { Top, Bottom }

	public class AdSize
	{
		public static readonly AdSize Banner = new AdSize { Height = 50 };
		public int Height;
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message;
	}

	public class AdRequest
	{
		public class Builder
		{
			public Builder AddExtra(string pKey, string pValue) => this;
			public AdRequest Build() => new AdRequest();
		}
	}

	public class AdView
	{
		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		protected string adId;
		protected bool loaded;

		public void LoadAd(AdRequest pRequest)
		{
			loaded = !MobileAds.failNextLoad;
			MobileAds.failNextLoad = false;
			if (loaded)
				OnAdLoaded?.Invoke(this, EventArgs.Empty);
			else
				OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
		}

		public void Destroy() { loaded = false; }

		// The viewer sees the ad, then closes it.
		protected void ShowAndClose()
		{
			Console.WriteLine("[AdMob] interstitial " + adId + " shown");
			loaded = false;
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
	}

	public class BannerView : AdView
	{
		readonly AdSize size;
		readonly AdPosition position;

		public BannerView(string pId, AdSize pSize, AdPosition pPosition) { adId = pId; size = pSize; position = pPosition; }
		public void Show() { Console.WriteLine("[AdMob] banner " + adId + " shown at the " + position); }
		public void Hide() { }
		public float GetHeightInPixels() => loaded ? size.Height : 0;
	}

	public class InterstitialAd : AdView
	{
		public InterstitialAd(string pId) { adId = pId; }
		public bool IsLoaded() => loaded;
		public void Show() { ShowAndClose(); }
	}
}
