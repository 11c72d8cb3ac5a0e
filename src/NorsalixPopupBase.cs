using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the popups that NorsalixDialogManager opens. An open popup hears the buttons' clicks and
/// closes on ClosePopupBtn.
/// </summary>
public class NorsalixPopupBase : MonoBehaviour
{
	public string popupKey;

	public virtual void ProcessStart()
	{
		NorsalixEvents.uiButtonClickEvent += OnBtnClickEvent;
	}

	public virtual void ProcessShowFinished()
	{
	}

	protected virtual void OnBtnClickEvent(string pBtnName)
	{
		// Only the popup on top closes, since every open popup hears the same button name.
		List<NorsalixPopupBase> pOpenList = NorsalixDialogManager.Instance.popupList;
		if (pBtnName == "ClosePopupBtn" && pOpenList[pOpenList.Count - 1] == this)
		{
			ClosePopup();
		}
	}

	public virtual void ClosePopup()
	{
		DestroyPopup();
	}

	public virtual void DestroyPopup()
	{
		NorsalixEvents.uiButtonClickEvent -= OnBtnClickEvent;
		NorsalixDialogManager.Instance.popupList.Remove(this);
		Destroy(gameObject);
		NorsalixEvents.popupClosedEvent(popupKey);
	}
}
