/*
 * One date level row and its start button. Update recomputes the progress bar every frame.
 * VerifyUI compares the player's relation value with the level's opening relation id to choose
 * which of the lock, cover, finished mark, start button and quick finish button to show. Quick
 * finish runs click checks, then a price dialog, a diamond check and a payment, and on success
 * QuickFinish sets the heart values for the current relation's levels. UI_DateItem_Button opens
 * the lucky panel only for the date matching the current relation value, and only while the shared
 * canClick_ flag is true.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_DateItem : MonoBehaviour
{

	// Update is called once per frame
	void Update()
	{
		RelationConfig cf = RelationConfig.GetFirstRelationConfigByRelationValue(dateId_);
		int totalValue = cf.relationTotalHeartValue_.Value;
		// A total of zero is treated as one so that the division below never divides by zero.
		if (totalValue == 0) totalValue = 1;
		int curValue = 0;
		// 当前心情等级
		if (dateId_ == Player.Instance.curRelationValue_.Value)
		{
			curValue = Player.Instance.CurRelationHeartValue;
		}
		// 小于当前心情等级
		else if (dateId_ < Player.Instance.curRelationValue_.Value)
		{
			curValue = totalValue;
		}
		else
		{
			curValue = 0;
		}

		float per = (float)curValue / (float)totalValue;
		progressSlider.sliderValue = per;

		progressLabel.text = curValue.ToString() + "/" + totalValue.ToString();
	}

	public void VerifyUI()
	{
		quickFinishButtonObj_.SetActive(false);
		button.gameObject.SetActive(false);
		lockSpriteObj.gameObject.SetActive(false);
		blackButtonObj.gameObject.SetActive(false);

		DateConfig curCf = DateConfig.dict_[dateId_];

		// Equal means this level is in progress, smaller means it is not yet open, and larger
		// means it has already been passed.
		if (Player.Instance.curRelationValue_.Value == curCf.openRelationId_)
		{
			// 当理解度达到关卡完成值，一键完成按钮显示，（金额不足，显示为充钻按钮）
			// 「一键完成」按钮应该在关卡进行到第四个level的时候才能开放
			if (SecurityPrefs.GetInt("IsConsumeActiveFinish", 0) == 1)
			{
				quickFinishButtonObj_.SetActive(true);
			}

			if (Player.Instance.heartLevel_.Value < 4)
			{
				quickFinishButtonObj_.SetActive(false);
			}

			button.gameObject.SetActive(true);
		}
		// 没有达到开始触发的条件
		else if (Player.Instance.curRelationValue_.Value < curCf.openRelationId_)
		{
			lockSpriteObj.SetActive(true);
			blackButtonObj.SetActive(true);
			finishGameObject.SetActive(false);
		}
		else
		{
			blackButtonObj.SetActive(true);
			finishGameObject.SetActive(true);
		}
	}

	public void ShowWillQuickFinishDlg()
	{
		GoodConfig cf = GoodConfig.dateItemDict_[dateId_];

		if (Mathf.Approximately(cf.oneMinusDiscount_, 0))
		{
			UIManager.Instance.infoDialogPanel.textLabel.localizeText = "info_will_quick_complete_level";
		}
		else
		{
			UIManager.Instance.infoDialogPanel.textLabel.localizeText = "info_will_quick_complete_level_discount";
		}

		string message = UIManager.Instance.infoDialogPanel.textLabel.text;
		message = message.Replace("#diamond#", cf.price_.Value.ToString());
		// The discount shows as a whole percentage, e.g. 0.3 becomes "30%".
		message = message.Replace("#OneMinusDisCount#", Mathf.FloorToInt(cf.oneMinusDiscount_ * 100).ToString() + "%");

		UIManager.Instance.infoDialogPanel.textLabel.text = message;
		UIManager.Instance.infoDialogPanel.OnOkFunc = OK_QuickFinishDlg;
		// 取消按钮设置为null  ---》  即点击取消时，关闭当前UI
		UIManager.Instance.infoDialogPanel.OnNoFunc = null;
		UIManager.Instance.infoDialogPanel.Show();
	}

	bool OK_QuickFinishDlg()
	{
		GoodConfig cf = GoodConfig.dateItemDict_[dateId_];
		// 钻石不足
		if (Player.Instance.diamondValue_.Value < cf.RealPrice)
		{
			UIManager.Instance.infoDialogPanel.textLabel.localizeText = "info_quick_remove_lock_not_enough_diamond";
			UIManager.Instance.infoDialogPanel.OnOkFunc = GoToChargeOK;
			UIManager.Instance.infoDialogPanel.OnNoFunc = GoToChargeNo;
			UIManager.Instance.infoDialogPanel.Show();
			return false;
		}

		// 真正去支付, 内部会用单件配置数据配置打点参数。。
		LConsole.Log("新手引导7 - dateId ： " + dateId_);
		StatisticEvent_PayGoods.Pay(new Goods() { Id = cf.id_, Type = (Goods.GoodsType)cf.goodType_ }, 1, Pay_Good_Date_GoodCallBack);

		return true;
	}


	void Pay_Good_Date_GoodCallBack(int r, Goods goods, int money)
	{
		if (r == 1) // 购买成功
		{
			LConsole.Log("快速完成关卡成功 id ： " + dateId_ + ";   goodId : " + goods.Id);
			// The balance is taken from the value the payment passes back, and only then is the
			// level finished.
			Player.Instance.diamondValue_.Value = money;

			QuickFinish();
		}
		else
		{
			LConsole.LogWarning("快速完成关卡失败 id ：" + dateId_ + ";  r = " + r.ToString());
		}
	}

	bool GoToChargeOK()
	{
		UIManager.Instance.DatePanel.Hide();
		UIManager.Instance.GoRecharegePanel();
		return true;
	}

	bool GoToChargeNo()
	{
		return true;
	}

	// 快速完成
	void OnQuickFinishButtonClick()
	{
		// 是新手阶段
		if (!HelpManager.Instance.HasFinishEvent)
		{
			// During the tutorial, quick finish is allowed only at event 7.
			if (HelpManager.Instance.CurrentEventId != 7)
			{
				LConsole.Log("新手引导中，不是第7个新手指引，不能使用快速完成");
				return;
			}
		}

		if (Player.Instance.heartLevel_.Value < 4)
		{
			LConsole.Log("4级之后才能使用快速升级");
			return;
		}

		ShowWillQuickFinishDlg();
	}

	// 一键完成，当前的理解度
	public void QuickFinish()
	{
		quickFinishButtonObj_.SetActive(false);

		int curRelationId = Player.Instance.curRelationValue_.Value;

		List<int> oneRelationIdList = RelationConfig.GetIdListByRelationValue(curRelationId);

		// 防止升级的时候频繁消耗
		LevelTurnManager.Instance.ignoreConsume_ = true;
		for (int i = 0; i < oneRelationIdList.Count; ++i)
		{
			if (i == oneRelationIdList.Count - 1)
			{
				// 强制消耗关卡
				LevelTurnManager.Instance.ignoreConsume_ = false;
			}

			RelationConfig cf = RelationConfig.dict_[oneRelationIdList[i]];
			// Only levels at or above the current heart level get a heart value. For example, ids
			// 5 to 8 at heart level 6 set ids 6, 7 and 8, and ignoreConsume_ is false only on id
			// 8.
			if (cf.id_.Value >= Player.Instance.heartLevel_.Value)
			{
				Player.Instance.heartValueEachLevel_.Value = cf.heartValueToNextLevel_.Value;
			}

		}
		// Resetting after the loop leaves the flag false even when the id list is empty.
		LevelTurnManager.Instance.ignoreConsume_ = false;
	}

	public int DateId
	{
		get
		{
			return dateId_;
		}
		set
		{
			dateId_ = value;
		}
	}

	public float Progress
	{
		get
		{
			return progressSlider.sliderValue;
		}
		set
		{
			progressSlider.sliderValue = value;
		}
	}

	public string Title
	{
		set
		{
			titleLabel.localizeText = value;
		}
	}


	public UISlider progressSlider;
	public UILabel titleLabel;
	public UILabel descLabel;
	public UILabel targetLabel;
	public UI_DateItem_Button button;
	public UISprite iconSprite;
	public UILabel progressLabel;
	public GameObject lockSpriteObj;

	// 解锁关卡前，锁上显示的黑盖
	public GameObject blackButtonObj;
	// 过关后
	public GameObject finishGameObject;
	public UIGrid videoIconGrid_;

	public GameObject quickFinishButtonObj_;

	int dateId_;

}

public class UI_DateItem_Button : MonoBehaviour
{
	void OnClick()
	{
		if (!canClick_)
		{
			return;
		}

		if (dateId_ != Player.Instance.curRelationValue_.Value)
		{
			return;
		}
		UIManager.Instance.LuckyPanel.dateId_ = dateId_;
		UIManager.Instance.LuckyPanel.Show();
	}

	public int dateId_ = 0;

	public static bool canClick_ = true;
}
