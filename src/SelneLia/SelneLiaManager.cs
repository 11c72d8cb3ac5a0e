using System;
using SelneLia;
using UnityEngine;

/// <summary>
/// Joins the ad providers beside it: the banner, the page ads and every provider's rewarded videos.
/// While Noads is owned there is no banner and no page ad.
/// </summary>
public class SelneLiaManager : MonoBehaviour
{
	public static SelneLiaManager Instance = null;

	private bool rvReady = false;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		if (!IsNoadsOwned)
		{
			NorsalixBannerBase pBanner = GetComponent<NorsalixBannerBase>();
			pBanner.InitBanner();
			pBanner.ShowBanner();
		}
		foreach (NorsalixRvAdsBase nnAds in GetComponents<NorsalixRvAdsBase>())
		{
			nnAds.InitRvAds();
			nnAds.RequestRvAds();
		}
	}

	void Update()
	{
		// Polled each frame, so that listeners hear when a rewarded video is loaded or used up.
		bool pReady = IsRvReady;
		if (pReady != rvReady)
		{
			rvReady = pReady;
			NorsalixEvents.refreshRvStatusEvent();
		}
	}

	bool IsNoadsOwned
	{
		get
		{
			return NorsalixStoreController.Instance.IsPurchased(GameData.Instance.GetStoreConfigData(StoreProductId.Noads));
		}
	}

	public bool IsPageAdsReady
	{
		get
		{
			return !IsNoadsOwned && GetComponent<NorsalixPageAdsBase>().IsPageAdsReady();
		}
	}

	public void ShowPageAds()
	{
		GetComponent<NorsalixPageAdsBase>().ShowPageAds();
	}

	/// <summary>
	/// True while some provider has a rewarded video; the others are asked to load one.
	/// </summary>
	public bool IsRvReady
	{
		get
		{
			bool pReady = false;
			foreach (NorsalixRvAdsBase nnAds in GetComponents<NorsalixRvAdsBase>())
			{
				if (nnAds.IsRvReady())
					pReady = true;
				else
					nnAds.RequestRvAds();
			}
			return pReady;
		}
	}

	/// <summary>
	/// Shows the first ready rewarded video; pResultAction hears whether it was earned.
	/// </summary>
	public void ShowRvAds(Action<bool> pResultAction)
	{
		foreach (NorsalixRvAdsBase nnAds in GetComponents<NorsalixRvAdsBase>())
		{
			if (nnAds.IsRvReady())
			{
				nnAds.resultAction = pResultAction;
				nnAds.ShowRvAds();
				return;
			}
		}
		pResultAction(false);
	}
}
