/*
 * Builds and drives the activity panel. On its first Show, UI_ActivityPanel creates one
 * UI_ActivityItem per activity config. Clicking an item copies its config and texts into the
 * panel's shared join button and labels, and the join button hides the panel and opens the panel
 * for that activity type. UI_ActivityOpenButton opens the panel and keeps a free coin badge up to
 * date each frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_ActivityItem : MonoBehaviour
{
	void OnClick()
	{
		UI_ActivityPanel activityPanel = UIManager.Instance.ActivityPanel;

		UI_ActivityJoinButton ajb = activityPanel.joinButton_;
		ajb.cf_ = this.cf_;

		activityPanel.titleLabel_.localizeText = cf_.title_;
		activityPanel.descLabel_.localizeText = cf_.desc_;
		activityPanel.awardDescLabel_.localizeText = cf_.awardDesc_;
	}

	public void Select()
	{
		OnClick();
	}

	public UILabel titleLabel_;
	public ActivityConfig cf_;
}

public class UI_ActivityJoinButton : MonoBehaviour
{
	void OnClick()
	{
		LConsole.Log("点击我要参加按钮");

		// cf_ stays null until an item has been selected, and until then a click does nothing.
		if (cf_ == null)
		{
			return;
		}

		UIManager.Instance.ActivityPanel.Hide();

		// The panel is hidden whatever the type, and at most one of these checks matches because
		// each compares the same field.
		if (cf_.activityType_ == Activitys.ActivityType.WISH)
		{
			LConsole.Log("打开许愿界面");
			UIManager.Instance.WishPanel.Show();
		}

		if (cf_.activityType_ == Activitys.ActivityType.PeachTree)
		{
			LConsole.Log("打开桃花树界面");
			UIManager.Instance.PeachTreePanel.Show();
		}

		if (cf_.activityType_ == Activitys.ActivityType.MoneyTree)
		{
			LConsole.Log("打开摇钱树界面");
			UIManager.Instance.MoneyTreePanel.Show();
		}
	}

	public ActivityConfig cf_;
}


public class UI_ActivityOpenButton : MonoBehaviour
{
	void OnClick()
	{
		UIManager.Instance.ActivityPanel.Show();
	}


	void Update()
	{
		// The badge updates only when the count changes. lastCount_ starts at -1, so the first
		// frame updates the badge for any count of zero or more, and a count of zero hides it.
		if (lastCount_ != Player.Instance.freeCoinCount_.Value)
		{
			lastCount_ = Player.Instance.freeCoinCount_.Value;

			if (lastCount_ == 0)
			{
				freeChanceCountObj_.SetActive(false);
			}
			else
			{
				freeChanceCountObj_.SetActive(true);
				freeChanceCoungLabel_.text = lastCount_.ToString();
			}
		}
	}

	public GameObject freeChanceCountObj_;
	public UILabel freeChanceCoungLabel_;
	int lastCount_ = -1;
}


public class UI_ActivityPanel : UI_PanelBase
{

	public GameObject activityItemPrefab_;
	public UITable itemTable_;
	public UI_ActivityJoinButton joinButton_;
	public UILabel titleLabel_;
	public UILabel descLabel_;
	public UILabel awardDescLabel_;

	bool hasCreateItems_ = false;

	public override void Show()
	{
		if (!hasCreateItems_)
		{
			hasCreateItems_ = true;
			CreateItems();
		}
		base.Show();
		UIManager.Instance.uiTouchScreenManager.EnableOperate = false;

		DefaultSelectFirst();
	}

	public override void Hide()
	{
		base.Hide();
		UIManager.Instance.uiTouchScreenManager.EnableOperate = true;

		// 动态卸载    ActivityPanel
		DynamicUIManager.Instance.UnLoadPrefab("ActivityPanelObj");
	}

	void DefaultSelectFirst()
	{
		// The first item is selected only when nothing has been chosen yet, so reopening the panel
		// keeps the previous selection.
		if (joinButton_.cf_ == null)
		{
			activityItemList_[0].Select();
		}
	}

	void CreateItems()
	{
		List<ActivityConfig> list = ActivityConfig.GetListSortedById();
		for (int i = 0; i < list.Count; ++i)
		{
			ActivityConfig cf = list[i];

			// 摇钱树不创建 item
			if (cf.activityType_ == Activitys.ActivityType.MoneyTree)
			{
				continue;
			}

			GameObject go = (GameObject)GameObject.Instantiate(activityItemPrefab_);
			UI_ActivityItem activityItem = go.GetComponent<UI_ActivityItem>();
			activityItem.titleLabel_.localizeText = cf.title_;
			activityItem.cf_ = cf;

			go.transform.parent = itemTable_.transform;
			go.transform.localScale = Vector3.one;
			// Each name is the config index padded to three digits, e.g. 7 becomes "007", so names
			// sort in order as text. Skipped money tree configs leave gaps in the numbering.
			go.name = i.ToString("D3");

			activityItemList_.Add(activityItem);
		}
		itemTable_.repositionNow = true;
	}

	List<UI_ActivityItem> activityItemList_ = new List<UI_ActivityItem>();
}
