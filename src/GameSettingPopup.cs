/*
 * Settings popup with two toggles, background music and sound effects. A click flips the saved
 * flag, updates the on and off graphics, mutes or unmutes the matching sound layer, and saves the
 * settings. GameManager's Start applies the same flags at the next launch.
 */
using UnityEngine;

public class GameSettingPopup : NorsalixPopupBase
{
	public GameObject enableBgMuiscUi;
	public GameObject disableBgMuiscUi;

	public GameObject enableEffectMusicUi;
	public GameObject disableEffectMuiscUi;

	public override void ProcessStart()
	{
		base.ProcessStart();
		SetBgMusicStatus();
		SetEffectMusicStatus();
	}

	/// <summary>
	/// Button names other than the two toggles are ignored.
	/// </summary>
	public void ClickBtnEvent(string pBtnName)
	{
		switch (pBtnName)
		{
			case "BgMusicBtn":
				GameData.Instance.settingData.enableBgMusic = !GameData.Instance.settingData.enableBgMusic;
				SetBgMusicStatus();
				EnableBgMusic();
				GameData.Instance.SaveSettingData();
				break;
			case "EffectMusicBtn":
				GameData.Instance.settingData.enableEffectMusic = !GameData.Instance.settingData.enableEffectMusic;
				SetEffectMusicStatus();
				EnableEffectMusic();
				GameData.Instance.SaveSettingData();
				break;
		}
	}

	/// <summary>
	/// The saved flag picks which of the two graphics is visible.
	/// </summary>
	void SetBgMusicStatus()
	{
		enableBgMuiscUi.SetActive(GameData.Instance.settingData.enableBgMusic);
		disableBgMuiscUi.SetActive(!GameData.Instance.settingData.enableBgMusic);
	}

	void EnableBgMusic()
	{
		NorsalixSoundManager.Instance.MuteSoundByLayer(SoundLayer.Music, !GameData.Instance.settingData.enableBgMusic);
	}

	void SetEffectMusicStatus()
	{
		enableEffectMusicUi.SetActive(GameData.Instance.settingData.enableEffectMusic);
		disableEffectMuiscUi.SetActive(!GameData.Instance.settingData.enableEffectMusic);
	}

	void EnableEffectMusic()
	{
		NorsalixSoundManager.Instance.MuteSoundByLayer(SoundLayer.Main, !GameData.Instance.settingData.enableEffectMusic);
	}
}
