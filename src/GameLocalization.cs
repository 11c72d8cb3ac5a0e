using System.Collections.Generic;

/// <summary>
/// The game's texts in English. An unknown key is shown as it is.
/// </summary>
public static class GameLocalization
{
	private static readonly Dictionary<string, string> texts = new Dictionary<string, string>
	{
		{ "txt_select_row_classic", "Classic {0}x{0}" },
		{ "txt_store_adsremoved", "Ads Removed" },
		{ "txt_store_unlocked", "Unlocked" },
	};

	public static string Get(string pKey)
	{
		string pText;
		return texts.TryGetValue(pKey, out pText) ? pText : pKey;
	}
}
