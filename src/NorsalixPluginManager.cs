using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The platform's services: rating the game, mailing its maker and sharing a picture.
/// </summary>
public class NorsalixPluginManager : MonoBehaviour
{
	public static NorsalixPluginManager Instance = null;

	public string rateUrl = "https://example.com/cube/rate";
	public string contactMail = "support@example.com";

	void Awake()
	{
		Instance = this;
	}

	public string shareTexturePath
	{
		get
		{
			return Path.GetFullPath(Path.Combine(Application.persistentDataPath, "share.png"));
		}
	}

	public void RateGame()
	{
		Application.OpenURL(rateUrl);
	}

	public void ContactUs(string pMsg)
	{
		Application.OpenURL("mailto:" + contactMail + "?body=" + Uri.EscapeDataString(pMsg));
	}

	// The platform's share sheet takes the picture by its file URL.
	public void ShareGameNative()
	{
		Application.OpenURL(new Uri(shareTexturePath).AbsoluteUri);
	}
}
