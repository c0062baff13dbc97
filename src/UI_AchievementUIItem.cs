/*
 * Drives one achievement row. Verify and VerifyFromLogic pick which of the lock, claim button and
 * finished marker is visible from the manager's finish and receive flags, then rebuild the target
 * text; OnItemClick claims the reward. Verify calls cf_.Verify() first, while VerifyFromLogic
 * skips that call and is the one the claim coroutine runs at its end. All state is read from
 * AchievementManager dictionaries keyed by cf_.id_, so cf_ must be set before any of these run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_AchievementUIItem : MonoBehaviour
{
	public void Verify()
	{
		cf_.Verify();
		Verify_Button();
		VerifyTextColor();
	}

	public void VerifyFromLogic()
	{
		Verify_Button();
		VerifyTextColor();
	}

	/// <summary>
	/// There are three exclusive states: not finished shows only the lock, finished and received
	/// shows only the finished marker, and finished but not received shows only the claim button.
	/// </summary>
	void Verify_Button()
	{
		bool finish = AchievementManager.Instance.achieve_FinishDict_[cf_.id_].Value;
		bool receive = AchievementManager.Instance.achieve_ReceiveDict_[cf_.id_].Value;

		// 未完成
		if (!AchievementManager.Instance.achieve_FinishDict_[cf_.id_].Value)
		{
			// 按钮隐藏
			buttonObj.SetActive(false);
			// 完成按钮隐藏
			finishObj.SetActive(false);
			// 成就未达成
			lockObj.SetActive(true);
		}
		// 已完成, 已领取
		else if (AchievementManager.Instance.achieve_FinishDict_[cf_.id_].Value && AchievementManager.Instance.achieve_ReceiveDict_[cf_.id_].Value)
		{
			// 锁头隐藏
			lockObj.SetActive(false);
			// 按钮隐藏
			buttonObj.SetActive(false);
			// 完成按钮显示
			finishObj.SetActive(true);
		}
		// 已完成, 没有领取
		else
		{
			// 锁头隐藏
			lockObj.SetActive(false);
			// 完成按钮隐藏
			finishObj.SetActive(false);
			// 按钮显示
			buttonObj.SetActive(true);
		}
	}

	public const string redStr = "[7E1818]";
	public const string greenStr = "[27621C]";

	void VerifyTextColor()
	{
		targetLabel.localizeText = string.Empty;
		targetLabel.text = string.Empty;

		List<string> red = new List<string>();
		List<string> green = new List<string>();

		string target = Localization.instance.Get(cf_.completion_);
		ConfigUtil.DoInfoText(target, red, green, cf_, null);

		// ConfigUtil.DoInfoText splits the localized completion text into red and green lists, and
		// only the red entries are shown. They are joined with a newline between entries and none
		// after the last, so ["a","b"] gives "a\nb".
		string str = string.Empty;
		for (int i = 0; i < red.Count; ++i)
		{
			str += red[i];
			if (i != red.Count - 1)
			{
				str += "\n";
			}
		}
		targetLabel.text = str;
	}

	IEnumerator OnItemClick()
	{
		// Returning early here stops a reward that was already received from being claimed again.
		if (AchievementManager.Instance.achieve_ReceiveDict_[cf_.id_].Value)
		{
			yield break;
		}

		finishObj.SetActive(true);
		// The tween scales the effect from 1.5 down to 1 over 0.6 seconds, so it ends before the
		// 0.8 second wait below.
		TweenScale tw = TweenScale.Begin(finishEffectObj, 0.6f, Vector3.one);
		tw.from = new Vector3(1.5f, 1.5f, 1f);

		// The received flag is set before the wait, so a second click during the wait leaves at
		// the check above and the rewards are added only once.
		AchievementManager.Instance.achieve_ReceiveDict_[cf_.id_].Value = true;

		yield return new WaitForSeconds(0.8f);

		// 获得成就
		Player.Instance.heartValueEachLevel_.Value += cf_.awardHeart_;
		Player.Instance.hungeryValue_.Value += cf_.awardHunger_;
		Player.Instance.moodValue_.Value += cf_.awardMood_;
		Player.Instance.healthValue_.Value += cf_.awardHealth_;
		Player.Instance.actionValue_.Value += cf_.awardAction_;
		Player.Instance.goldValue_.Value += cf_.awardGold_;

		// 定义一个奖励物品的临时集合
		Hashtable hashTable = new Hashtable();

		UIUtil.AddToHashTable(hashTable, (int)BubbleFontType.bft_Heart, cf_.awardHeart_);
		UIUtil.AddToHashTable(hashTable, (int)BubbleFontType.bft_hungery, cf_.awardHunger_);
		UIUtil.AddToHashTable(hashTable, (int)BubbleFontType.bft_mood, cf_.awardMood_);
		UIUtil.AddToHashTable(hashTable, (int)BubbleFontType.bft_healthy, cf_.awardHealth_);
		UIUtil.AddToHashTable(hashTable, (int)BubbleFontType.bft_action, cf_.awardAction_);
		UIUtil.AddToHashTable(hashTable, (int)BubbleFontType.bft_gold, cf_.awardGold_);
		UIManager.Instance.PlayBubbleFont(hashTable);

		UIManager.Instance.achievementButtonEffect.PopId(cf_.id_);

		VerifyFromLogic();
	}

	public UILabel titleLabel;
	public UILabel targetLabel;
	public UILabel awardLabel;
	public UISprite iconSprite;

	public GameObject finishObj;
	public GameObject buttonObj;
	public GameObject lockObj;

	public GameObject finishEffectObj;

	public AchievementConfig cf_;
}
