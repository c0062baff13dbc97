using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 充值面板: one row per diamond pack of RechargeConfig (title, price, discount badge); a row's
/// click buys the pack.
/// </summary>
public class UI_RechargePanel : UI_PanelBase
{
	public UIGrid grid_;

	// Set after the first payment while tutorial event 43 is not finished; the event starts when
	// the panel is closed.
	[HideInInspector]
	public bool showEvent_43_ = false;

	/// <summary>
	/// Rows in RechargeConfig.GetSortedList() order, named by position so the grid keeps it.
	/// </summary>
	public void CreateUI()
	{
		GameObject prefab = Resources.Load("DynamicUIWidget/RechargeUIItem", typeof(GameObject)) as GameObject;
		List<RechargeConfig> list = RechargeConfig.GetSortedList();
		for (int i = 0; i < list.Count; i++)
		{
			RechargeConfig cf = list[i];
			GameObject itemObj = (GameObject)Instantiate(prefab);
			itemObj.name = i.ToString("D2");
			itemObj.transform.parent = grid_.transform;
			itemObj.transform.localScale = Vector3.one;

			UI_RechargeUIItem item = itemObj.GetComponent<UI_RechargeUIItem>();
			item.cf_ = cf;
			item.titleLabel.localizeText = cf.title_;
			item.descLabel.localizeText = cf.desc_;
			item.iconSprite.spriteName = cf.icon_;
			item.RefreshOffUI();
		}
		grid_.repositionNow = true;
	}

	void OnCloseButton()
	{
		Hide();
	}

	public override void Hide()
	{
		base.Hide();
		if (showEvent_43_)
		{
			showEvent_43_ = false;
			HelpManager.Instance.ShowEventById(43);
		}
	}
}
