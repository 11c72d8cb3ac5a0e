/*
 * Store popup. Restore purchase is shown except on Android, and the two debug buttons only when
 * the global debug flag is set. The debug grant button sets a large gold count, passes the
 * full-version product id to the store controller's SaveStoreData and raises the refresh event.
 * The debug reset button wipes PlayerPrefs and the .rec, .gif, .set and .png files in persistent
 * data, then disables UI touch.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;

public class GameStorePopup : NorsalixPopupBase
{
	public GameObject rootUi;
	public GameObject godBtn;
	public GameObject resetBtn;
	public GameObject restoreBtn;

	public NorsalixStoreController storeController
	{
		get
		{
			return NorsalixStoreController.Instance;
		}
	}

	public override void ProcessStart()
	{
		base.ProcessStart();
		godBtn.SetActive(GlobalSettingData.Instance.isDebugMode);
		resetBtn.SetActive(GlobalSettingData.Instance.isDebugMode);
		restoreBtn.SetActive(Application.platform != RuntimePlatform.Android);
		UpdateUiStatus();
		NorsalixEvents.refreshStoreItemEvent += UpdateUiStatus;
	}

	/// <summary>
	/// Unsubscribes before destruction, so the static refresh event no longer calls into this
	/// popup.
	/// </summary>
	public override void DestroyPopup()
	{
		NorsalixEvents.refreshStoreItemEvent -= UpdateUiStatus;
		if (rootUi != null)
		{
			Destroy(rootUi);
		}
		base.DestroyPopup();
	}

	void UpdateUiStatus()
	{
	}

	#region 商店通用方法
	public void ClickRestoreBtn()
	{
		storeController.RestorePurchase();
	}
	#endregion

	public void ClickBtnEvent(string pBtnName)
	{
		switch (pBtnName)
		{
			case "GodBtn":
				GameData.Instance.settingData.goldCount = 100000;
				GameData.Instance.SaveSettingData();
				storeController.SaveStoreData(GameData.Instance.GetStoreConfigData(StoreProductId.Fullversion).productId);
				NorsalixEvents.refreshStoreItemEvent();
				break;
			case "ResetBtn":
				PlayerPrefs.DeleteAll();
				PlayerPrefs.Save();
				string[] pFilters = { "*.rec", "*.gif", "*.set", "*.png" };
				string pPath = Application.persistentDataPath;
				for (int i = 0; i < pFilters.Length; i++)
				{
					string[] pFileArray = Directory.GetFiles(pPath, pFilters[i]);
					Debug.LogError("File [" + pFilters[i] + "] count " + pFileArray.Length);
					for (int fileIndex = 0; fileIndex < pFileArray.Length; fileIndex++)
					{
						if (File.Exists(pFileArray[fileIndex]))
							File.Delete(pFileArray[fileIndex]);
					}
				}
				NorsalixEvents.enableUiTouch = false;
				break;
			case "RestoreBtn":
				storeController.RestorePurchase();
				break;
		}
	}
}
