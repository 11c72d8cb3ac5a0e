/*
 * One choice in the row picker. CreateRowItem loads and parents the prefab, sets its row and fills
 * its label, and a click reports that row through clickBtnEvent. The highlight shows when its row
 * matches the row given to SetSelectStatus, starting with GameManager's current row.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameSelectRowItem : NorsalixCommButtonView
{
	public GameObject selectUi;
	public Text titleText;
	public int selfRow;
	public System.Action<int> clickBtnEvent = (f) => { };

	public static GameSelectRowItem CreateRowItem(int pRow, Transform pParent)
	{
		GameObject pPrefab = Resources.Load<GameObject>("GameSelectRowItem");
		pPrefab = GameObject.Instantiate(pPrefab);
		pPrefab.transform.SetParent(pParent);
		pPrefab.transform.localScale = Vector3.one;
		var pItem = pPrefab.GetComponent<GameSelectRowItem>();
		pItem.selfRow = pRow;
		pItem.InitUis();
		return pItem;
	}

	void Start()
	{
	}

	public void InitUis()
	{
		// Row 3 formats its row into the localized classic label. Every other row reads like 4x4.
		if (selfRow == 3)
		{
			titleText.text = string.Format(GameLocalization.Get("txt_select_row_classic"), selfRow);
		}
		else
		{
			titleText.text = string.Format("{0}x{0}", selfRow);
		}
		SetSelectStatus(GameManager.Instance.curRow);
	}

	public void SetSelectStatus(int pRow)
	{
		selectUi.SetActive(this.selfRow == pRow);
	}

	/// <summary>
	/// 按钮点击事件
	/// </summary>
	public override void OnBtnClickEvent()
	{
		base.OnBtnClickEvent();
		if (clickBtnEvent != null) clickBtnEvent(selfRow);
	}
}
