using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens the popups from the prefabs under Popups/ and keeps the list of the open ones.
/// </summary>
public class NorsalixDialogManager : MonoBehaviour
{
	public static NorsalixDialogManager Instance = null;

	public Transform popupParent;
	public List<NorsalixPopupBase> popupList = new List<NorsalixPopupBase>();

	void Awake()
	{
		Instance = this;
	}

	public bool hasPopup
	{
		get
		{
			return popupList.Count > 0;
		}
	}

	public void CreateNewDialog(string pKey)
	{
		GameObject pPopupObj = Instantiate(Resources.Load<GameObject>("Popups/" + pKey));
		pPopupObj.transform.SetParent(popupParent, false);
		NorsalixPopupBase pPopup = pPopupObj.GetComponent<NorsalixPopupBase>();
		pPopup.popupKey = pKey;
		popupList.Add(pPopup);
		pPopup.ProcessStart();
		pPopup.ProcessShowFinished();
	}
}
