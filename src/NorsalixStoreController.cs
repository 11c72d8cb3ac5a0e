/*
 * Registers every StoreProductId with Unity Purchasing in Start, reading GameData's table, so
 * GameData.Instance must already be set. Initialization answers later: storeController and
 * storeExtensions stay null until OnInitialized, and buying, restoring and price lookups use them.
 * A finished purchase arrives in ProcessPurchase, which adds gold or stores an ownership flag and
 * then raises refreshStoreItemEvent.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Buys and restores the store's products through the billing. A paid non-consumable is saved in
/// PlayerPrefs; a paid consumable adds its gold.
/// </summary>
public class NorsalixStoreController : MonoBehaviour, IStoreListener
{
	public static NorsalixStoreController Instance = null;

	private IStoreController storeController;
	private IExtensionProvider storeExtensions;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		var pBuilder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		foreach (StoreProductId nnId in Enum.GetValues(typeof(StoreProductId)))
		{
			StoreConfigData pData = GameData.Instance.GetStoreConfigData(nnId);
			pBuilder.AddProduct(pData.productId, pData.isConsumable ? ProductType.Consumable : ProductType.NonConsumable);
		}
		UnityPurchasing.Initialize(this, pBuilder);
	}

	public bool IsPurchased(StoreConfigData pData)
	{
		// A consumable never counts as purchased. A non-consumable is owned when PlayerPrefs holds
		// 1 under its product id.
		return !pData.isConsumable && IsPurchased(pData.productId);
	}

	public bool IsPurchased(string pProductId)
	{
		return PlayerPrefs.GetInt(pProductId, 0) == 1;
	}

	public void SaveStoreData(string pProductId)
	{
		PlayerPrefs.SetInt(pProductId, 1);
		PlayerPrefs.Save();
	}

	public void PurchaseProduct(string pProductId)
	{
		storeController.InitiatePurchase(pProductId);
	}

	public void RestorePurchase()
	{
		// Restoring goes through the Apple extension. Restored products reach ProcessPurchase like
		// new purchases.
		storeExtensions.GetExtension<IAppleExtensions>().RestoreTransactions((pResult) =>
		{
			Debug.Log("Restore finished: " + pResult);
		});
	}

	public string GetLocalizedPriceString(string pProductId)
	{
		return storeController.products.WithID(pProductId).metadata.localizedPriceString;
	}

	#region IStoreListener
	public void OnInitialized(IStoreController pController, IExtensionProvider pExtensions)
	{
		storeController = pController;
		storeExtensions = pExtensions;
	}

	public void OnInitializeFailed(InitializationFailureReason pReason)
	{
		Debug.LogError("Store init failed: " + pReason);
	}

	// A restored product comes through here too.
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs pArgs)
	{
		string pProductId = pArgs.purchasedProduct.definition.id;
		// Every table entry with a matching billing id is rewarded. An unknown id rewards nothing,
		// but the code still refreshes and completes.
		foreach (StoreProductId nnId in Enum.GetValues(typeof(StoreProductId)))
		{
			StoreConfigData pData = GameData.Instance.GetStoreConfigData(nnId);
			if (pData.productId != pProductId)
				continue;
			if (pData.isConsumable)
			{
				GameData.Instance.settingData.goldCount += pData.rewardCount;
				GameData.Instance.SaveSettingData();
			}
			else
			{
				SaveStoreData(pProductId);
			}
		}
		NorsalixEvents.refreshStoreItemEvent();
		// Complete tells the billing system the purchase has been delivered, so it is not sent
		// again.
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product pProduct, PurchaseFailureReason pReason)
	{
		Debug.Log("Purchase failed: " + pReason);
	}
	#endregion
}
