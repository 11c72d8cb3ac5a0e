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
		if (pBtnName == "ClosePopupBtn")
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
