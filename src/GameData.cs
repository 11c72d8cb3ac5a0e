/*
 * Holds the player's settings and gold, kept as JSON in setting.set under persistentDataPath.
 * Awake publishes Instance and loads the file, or uses defaults when there is no file.
 * SaveSettingData writes the whole object back. The same component maps each StoreProductId to its
 * billing id and reward.
 */
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;

/// <summary>
/// The player's saved settings and gold, and the store's product table.
/// </summary>
public class GameData : MonoBehaviour
{
	public static GameData Instance = null;

	public SettingData settingData;
	/// <summary>
	/// Items unlocked for this run only.
	/// </summary>
	public List<string> tempUnlockedList = new List<string>();

	/// <summary>
	/// Each StoreProductId has an entry here, and only GoldPack is consumable, giving 500 gold per
	/// purchase.
	/// </summary>
	private static readonly Dictionary<StoreProductId, StoreConfigData> storeConfigTable = new Dictionary<StoreProductId, StoreConfigData>
	{
		{ StoreProductId.Fullversion, new StoreConfigData { productId = "fullversion" } },
		{ StoreProductId.Noads, new StoreConfigData { productId = "noads" } },
		{ StoreProductId.GoldPack, new StoreConfigData { productId = "goldpack", isConsumable = true, rewardCount = 500 } },
	};

	string settingFilePath
	{
		get
		{
			return Path.Combine(Application.persistentDataPath, "setting.set");
		}
	}

	void Awake()
	{
		Instance = this;
		// Without a saved file the player starts with both kinds of music on and 0 gold.
		settingData = File.Exists(settingFilePath) ? JsonMapper.ToObject<SettingData>(File.ReadAllText(settingFilePath)) : new SettingData();
	}

	public void SaveSettingData()
	{
		File.WriteAllText(settingFilePath, JsonMapper.ToJson(settingData));
	}

	public StoreConfigData GetStoreConfigData(StoreProductId pId)
	{
		StoreConfigData pData;
		// Any id not in the table gives null.
		return storeConfigTable.TryGetValue(pId, out pData) ? pData : null;
	}
}

public class SettingData
{
	public bool enableBgMusic = true;
	public bool enableEffectMusic = true;
	public int goldCount = 0;
}
