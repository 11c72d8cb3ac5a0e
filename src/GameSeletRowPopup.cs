/*
 * Popup for picking a grid size from minRow to maxRow. It holds a pending row locally, which item
 * clicks update. Only the start button writes that row to GameManager and rebuilds the pieces, and
 * only when the row has changed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameSeletRowPopup : NorsalixPopupBase
{
	public ScrollRect scrollRect;
	public GridLayoutGroup gridTrans;

	private int curRow = 3;
	private List<GameSelectRowItem> rowItemsList = new List<GameSelectRowItem>();

	public override void ProcessStart()
	{
		base.ProcessStart();
		this.curRow = GameManager.Instance.curRow;
		InitGameUis();
	}

	protected override void OnBtnClickEvent(string pBtnName)
	{
		switch (pBtnName)
		{
			case "SelectRowStartBtn":
				ClosePopup();
				// If the size is unchanged, no rebuild happens and the current puzzle keeps its
				// state.
				if (curRow != GameManager.Instance.curRow)
				{
					GameManager.Instance.curRow = curRow;
					GameManager.Instance.InitCubes();
				}
				break;
		}
		base.OnBtnClickEvent(pBtnName);
	}

	public override void ClosePopup()
	{
		base.ClosePopup();
	}

	void InitGameUis()
	{
		GameObject pCurItem = null;
		for (int i = GameManager.Instance.minRow; i <= GameManager.Instance.maxRow; i++)
		{
			var pItem = GameSelectRowItem.CreateRowItem(i, gridTrans.transform);
			pItem.clickBtnEvent += OnItemClickEvent;
			pItem.name = "RowItem_" + i;
			rowItemsList.Add(pItem);
			if (GameManager.Instance.curRow == i)
			{
				pCurItem = pItem.gameObject;
			}
		}
		// Content height is the item count times the cell height, plus spacing between items, but
		// never less than the scroll view's height. Example: 9 items of 100 with spacing 20 give
		// 1060.
		float pH = rowItemsList.Count * gridTrans.cellSize.y + gridTrans.spacing.y * (rowItemsList.Count - 1);
		pH = Mathf.Clamp(pH, scrollRect.GetComponent<RectTransform>().sizeDelta.y, float.MaxValue);
		gridTrans.GetComponent<RectTransform>().sizeDelta = new Vector2(800, pH);
		scrollRect.verticalNormalizedPosition = 1f;
		// After 0.05 s, the content moves down by the current item's vertical offset from the
		// scroll view, and scroll velocity is cleared.
		LeanTween.delayedCall(0.05f, () =>
		{
			if (pCurItem != null)
			{
				Vector3 pV = scrollRect.transform.InverseTransformPoint(pCurItem.transform.position);
				gridTrans.transform.localPosition += pV.y * Vector3.down;
				scrollRect.velocity = Vector2.zero;
				Debug.LogError("GGGG " + pV);
			}
		});
	}

	public override void ProcessShowFinished()
	{
		base.ProcessShowFinished();
	}

	void OnItemClickEvent(int pRow)
	{
		this.curRow = pRow;
		foreach (GameSelectRowItem nnItem in rowItemsList)
		{
			nnItem.SetSelectStatus(pRow);
		}
	}
}
