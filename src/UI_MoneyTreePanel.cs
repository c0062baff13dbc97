using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Money tree screen over MoneyTree (Player.moneyTree_): while idle the player plants fruits from
/// MoneyTreeConfig into random slots and starts growing them; while growing they can be ripened
/// early for accMoney_ diamonds; once grown (or past the steal time) they are harvested. A fruit
/// pays back its gold or diamond cost times the multiple the server draws.
/// </summary>
public class UI_MoneyTreePanel : UI_PanelBase
{
	// Slot i of the tree is shown by fruitArray_[i].
	public UI_MoneyTreeFruit[] fruitArray_;

	public UI_MoneyTreeSeedButton seedButtonPrefab_;
	public UIGrid seedGrid_;
	public UI_MoneyTreeBeginButton beginButton_;
	public UI_MoneyTreeAccButton accButton_;
	public UI_MoneyTreeGatherButton gatherButton_;
	public UILabel timeLabel_;
	public UILabel accMoneyLabel_;
	public UI_MoneyTreeLoadingAnim loadingAnimPrefab_;

	bool hasCreateButtons_ = false;

	// What the last grow and ripen requests cost, taken once the server has accepted them. Static,
	// because a reply can reach a panel that was unloaded and loaded again in between.
	static int beginGold_ = 0;
	static int beginDiamond_ = 0;
	static int accCost_ = 0;

	public override void Show()
	{
		if (!hasCreateButtons_)
		{
			hasCreateButtons_ = true;
			CreateSeedButtons();
		}
		base.Show();
		UIManager.Instance.uiTouchScreenManager.EnableOperate = false;

		RefreshUI();
	}

	public override void Hide()
	{
		base.Hide();
		UIManager.Instance.uiTouchScreenManager.EnableOperate = true;

		DynamicUIManager.Instance.UnLoadPrefab("MoneyTreePanelObj");
	}

	void CreateSeedButtons()
	{
		List<MoneyTreeConfig> list = new List<MoneyTreeConfig>(MoneyTreeConfig.dict_.Values);
		list.Sort((a, b) => a.id_.CompareTo(b.id_));
		for (int i = 0; i < list.Count; ++i)
		{
			MoneyTreeConfig cf = list[i];

			UI_MoneyTreeSeedButton button = GameObject.Instantiate(seedButtonPrefab_) as UI_MoneyTreeSeedButton;
			button.moneyTreeId_ = cf.id_;
			button.gameObject.name = i.ToString("D3");
			button.transform.parent = seedGrid_.transform;
			button.transform.localScale = Vector3.one;

			string cost = cf.costGold_.Value > 0
				? Localization.instance.Get("money_tree_cost_gold").Replace("#num#", cf.costGold_.Value.ToString())
				: Localization.instance.Get("money_tree_cost_diamond").Replace("#num#", cf.costDiamond_.Value.ToString());
			button.descLabel_.text = Localization.instance.Get(cf.text_) + " " + cost;
		}
		seedGrid_.repositionNow = true;
	}

	/// <summary>
	/// Called on every state change of the tree. Its switch to growing is also where the fruits
	/// sent by the last grow request are paid for.
	/// </summary>
	public void RefreshUI()
	{
		MoneyTree tree = Player.Instance.moneyTree_;
		int state = tree.fruitState_.Value;

		if (state == MoneyTree.State_Culture && (beginGold_ > 0 || beginDiamond_ > 0))
		{
			Player.Instance.goldValue_.Value -= beginGold_;
			Player.Instance.diamondValue_.Value -= beginDiamond_;
			beginGold_ = 0;
			beginDiamond_ = 0;
		}

		seedGrid_.gameObject.SetActive(state == MoneyTree.State_Idle);
		beginButton_.gameObject.SetActive(state == MoneyTree.State_Idle);
		accButton_.gameObject.SetActive(state == MoneyTree.State_Culture);
		gatherButton_.gameObject.SetActive(state == MoneyTree.State_GrownUp || state == MoneyTree.State_Stole);
		timeLabel_.gameObject.SetActive(state == MoneyTree.State_Culture || state == MoneyTree.State_GrownUp);
		accMoneyLabel_.text = tree.accMoney_.ToString();

		for (int i = 0; i < fruitArray_.Length && i < tree.GetSlotLength(); ++i)
		{
			fruitArray_[i].slotIndex_ = i;
			fruitArray_[i].Refresh();
		}
	}

	void Update()
	{
		MoneyTree tree = Player.Instance.moneyTree_;
		if (tree.fruitState_.Value == MoneyTree.State_Culture)
		{
			timeLabel_.text = MoneyTree.GetTimeStrFromSecond(tree.leftTimeToGrown_);
		}
		else if (tree.fruitState_.Value == MoneyTree.State_GrownUp)
		{
			timeLabel_.text = MoneyTree.GetTimeStrFromSecond(tree.leftTimeToStole_);
		}
	}

	/// <summary>
	/// Plants one fruit in a random empty slot, if the fruits planted so far and this one can be
	/// paid for.
	/// </summary>
	public void Plant(int moneyTreeId)
	{
		MoneyTree tree = Player.Instance.moneyTree_;
		MoneyTreeConfig cf;
		if (tree.fruitState_.Value != MoneyTree.State_Idle || !MoneyTreeConfig.dict_.TryGetValue(moneyTreeId, out cf))
		{
			return;
		}

		int gold, diamond;
		GetPlantedCost(out gold, out diamond);
		if (!CanPay(gold + cf.costGold_.Value, diamond + cf.costDiamond_.Value))
		{
			return;
		}

		int idx = tree.GetRandomSlot();
		if (idx < 0)
		{
			return;
		}
		tree.InsertToSlot(moneyTreeId, idx);
		Player.Instance.SafeBatchSave();
		RefreshUI();
	}

	public void BeginCulture()
	{
		MoneyTree tree = Player.Instance.moneyTree_;
		if (tree.fruitState_.Value != MoneyTree.State_Idle || tree.IsSlotEmpty() || tree.isRequestingGather_)
		{
			return;
		}

		int gold, diamond;
		GetPlantedCost(out gold, out diamond);
		if (!CanPay(gold, diamond))
		{
			return;
		}

		beginGold_ = gold;
		beginDiamond_ = diamond;
		tree.BeginCulture();
		PlayLoadingAnim();
	}

	/// <summary>
	/// Harvests a grown (or stolen) tree; with acc, ripens a growing one at once for accMoney_
	/// diamonds.
	/// </summary>
	public void Gather(bool acc)
	{
		MoneyTree tree = Player.Instance.moneyTree_;
		int state = tree.fruitState_.Value;
		if (acc)
		{
			if (state != MoneyTree.State_Culture || !CanPay(0, tree.accMoney_))
			{
				return;
			}
			accCost_ = tree.accMoney_;
		}
		else
		{
			if (state != MoneyTree.State_GrownUp && state != MoneyTree.State_Stole)
			{
				return;
			}
			accCost_ = 0;
		}

		tree.RequestGather(acc);
		PlayLoadingAnim();
	}

	/// <summary>
	/// The harvest the server accepted: goodIds[i] came out multiples[i] times its cost. Each fruit
	/// bursts on its slot, the gold or diamonds are added and the tree is empty again.
	/// </summary>
	public void PlayGatherAnim(List<string> goodIds, List<float> multiples)
	{
		MoneyTree tree = Player.Instance.moneyTree_;

		if (accCost_ > 0)
		{
			Player.Instance.diamondValue_.Value -= accCost_;
			accCost_ = 0;
		}

		bool[] usedSlot = new bool[tree.GetSlotLength()];
		for (int i = 0; i < goodIds.Count; ++i)
		{
			MoneyTreeConfig cf;
			if (!MoneyTreeConfig.goodIdDict_.TryGetValue(goodIds[i], out cf))
			{
				LConsole.LogError("摇钱树，未知的果实商品id ： " + goodIds[i]);
				continue;
			}

			int num;
			if (cf.costGold_.Value > 0)
			{
				num = Mathf.RoundToInt(cf.costGold_.Value * multiples[i]);
				Player.Instance.goldValue_.Value += num;
			}
			else
			{
				num = Mathf.RoundToInt(cf.costDiamond_.Value * multiples[i]);
				Player.Instance.diamondValue_.Value += num;
			}

			for (int slot = 0; slot < usedSlot.Length; ++slot)
			{
				MoneyTreeFruit fruit = tree.GetFruitFromSlot(slot);
				if (!usedSlot[slot] && fruit != null && fruit.moneyTreeId_ == cf.id_)
				{
					usedSlot[slot] = true;
					if (slot < fruitArray_.Length)
					{
						fruitArray_[slot].slotIndex_ = slot;
						fruitArray_[slot].PlayEffect(num, multiples[i]);
					}
					break;
				}
			}
		}

		tree.ClearSlot();
		tree.SwitchToState(MoneyTree.State_Idle);
	}

	public void ShowHasStole()
	{
		accCost_ = 0;

		UI_InfoDialogPanel panel = UIManager.Instance.infoDialogPanel;
		panel.textLabel.localizeText = "info_money_tree_has_stole";
		panel.Show();
	}

	void GetPlantedCost(out int gold, out int diamond)
	{
		gold = 0;
		diamond = 0;
		MoneyTree tree = Player.Instance.moneyTree_;
		for (int i = 0; i < tree.GetSlotLength(); ++i)
		{
			MoneyTreeFruit fruit = tree.GetFruitFromSlot(i);
			MoneyTreeConfig cf;
			if (fruit != null && MoneyTreeConfig.dict_.TryGetValue(fruit.moneyTreeId_, out cf))
			{
				gold += cf.costGold_.Value;
				diamond += cf.costDiamond_.Value;
			}
		}
	}

	bool CanPay(int gold, int diamond)
	{
		string infoKey = null;
		if (Player.Instance.goldValue_.Value < gold)
		{
			infoKey = "info_small_game_not_enough_gold";
		}
		else if (Player.Instance.diamondValue_.Value < diamond)
		{
			infoKey = "info_quick_add_property_no_diamond";
		}

		if (infoKey == null)
		{
			return true;
		}

		UI_InfoDialogPanel panel = UIManager.Instance.infoDialogPanel;
		panel.textLabel.localizeText = infoKey;
		panel.Show();
		return false;
	}

	// Runs while a request is out; it removes itself when done.
	void PlayLoadingAnim()
	{
		UI_MoneyTreeLoadingAnim anim = GameObject.Instantiate(loadingAnimPrefab_) as UI_MoneyTreeLoadingAnim;
		anim.transform.parent = transform;
		anim.transform.localScale = Vector3.one;
		anim.Play();
	}
}

public class UI_MoneyTreeSeedButton : MonoBehaviour
{
	public UILabel descLabel_;

	[HideInInspector]
	public int moneyTreeId_;

	void OnClick()
	{
		UIManager.Instance.MoneyTreePanel.Plant(moneyTreeId_);
	}
}

public class UI_MoneyTreeBeginButton : MonoBehaviour
{
	void OnClick()
	{
		UIManager.Instance.MoneyTreePanel.BeginCulture();
	}
}

public class UI_MoneyTreeAccButton : MonoBehaviour
{
	void OnClick()
	{
		UIManager.Instance.MoneyTreePanel.Gather(true);
	}
}

public class UI_MoneyTreeGatherButton : MonoBehaviour
{
	void OnClick()
	{
		UIManager.Instance.MoneyTreePanel.Gather(false);
	}
}
