/*
 * Clothing panel that shows and hides the roll tab along with itself. Show refreshes the bought
 * state of each listed item, and Hide unloads both the panel prefab and the roll tab prefab.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_ClothingChangePanel : UI_PanelBase
{
	public override void Show()
	{
		base.Show();

		UIManager.Instance.clothingChangeRollTab_.Show();

		for (int i = 0; i < clothingList_.Count; ++i)
		{
			clothingList_[i].Verify_HasBuy();
		}
	}

	public override void Hide()
	{
		base.Hide();
		UIManager.Instance.clothingChangeRollTab_.Hide();

		DynamicUIManager.Instance.UnLoadPrefab("UI_ClothingChangePanel");
		DynamicUIManager.Instance.UnLoadPrefab("ClothingChangeRollTab");
	}

	public GameObject clothingUIItemPrefab;
	[HideInInspector]
	public List<UI_ClothingUIItem> clothingList_ = new List<UI_ClothingUIItem>();
}
