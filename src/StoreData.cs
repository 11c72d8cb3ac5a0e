public enum StoreProductId
{
	Fullversion,
	Noads,
	GoldPack,
}

/// <summary>
/// One product of the store: its billing id, and the gold that a consumable gives.
/// </summary>
public class StoreConfigData
{
	public string productId;
	public bool isConsumable;
	public int rewardCount;
}

/// <summary>
/// How an item unlocks: lockType 0 by its price in gold, 1 by the IAP productId, 2 by a rewarded ad.
/// </summary>
public class LockStateData
{
	public int lockType;
	public int price;
	public string uniqId = string.Empty;
	public string productId = string.Empty;
}
