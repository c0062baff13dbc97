/*
 * One clothing entry. HasBuy recolors the state label, and Verify_HasBuy reads the bought flag
 * from the player's map. The change button dresses the clothing straight away if it is bought, or
 * buys it first. Paid goods go through StatisticEvent_PayGoods and finish in the callback, while
 * other clothing is paid in diamonds on the spot. Both routes end with a loading panel whose
 * delayed hide calls AfterLoadingThenChange, which hides the clothing panel, sets the player's
 * clothing config, pushes a touch event and requests a save.
 */
using UnityEngine;

public class UI_ClothingUIItem : MonoBehaviour
{
	public void Awake()
	{
		// 给贴图创建材质副本
		Material mat = (Material)GameObject.Instantiate(iconTexture.material);
		iconTexture.material = null;	// 先断开引用
		iconTexture.material = mat;
	}

	public bool HasBuy
	{
		get
		{
			return hasBuy_;
		}
		set
		{
			hasBuy_ = value;

			// The state text is localized first, and then an NGUI color code in brackets is put in
			// front of the resulting text.
			if (value)
			{
				stateLabel.localizeText = "clothing_current_state_already_buy";
				// 067B00
				Color color = new Color(6.0f / 255.0f, 123.0f / 255.0f, 0.0f / 255.0f);
				string colorStr = NGUITools.EncodeColor(color);
				string str = stateLabel.text;
				str = "[" + colorStr + "]" + str;
				stateLabel.text = str;
			}
			else
			{
				stateLabel.localizeText = "clothing_current_state_not_buy";
				// 902426
				Color color = new Color(144.0f / 255.0f, 36.0f / 255.0f, 38.0f / 255.0f);
				string colorStr = NGUITools.EncodeColor(color);
				string str = stateLabel.text;
				str = "[" + colorStr + "]" + str;
				stateLabel.text = str;
			}

		}
	}

	public void On_BuyValue_Change(PropertyCrypt<bool> sender, bool oldValue, bool newValue)
	{
	}

	// The buy map outlives the panel: an item unloaded with it takes its handler off.
	void OnDestroy()
	{
		if (cf_ != null)
		{
			Player.Instance.clothingBuyMap_[cf_.id_.Value].OnValueChange -= On_BuyValue_Change;
		}
	}

	void Update()
	{
	}

	public void Verify_HasBuy()
	{
		if (cf_ == null) { LConsole.LogError("换装， cf_ 为null"); return; }

		// An id that is missing from the buy map leaves HasBuy unchanged.
		if (Player.Instance.clothingBuyMap_.ContainsKey(cf_.id_.Value))
		{
			HasBuy = Player.Instance.clothingBuyMap_[cf_.id_.Value].Value;
		}		
	}

	void ShowChangeLoading()
	{
		UI_LoadingPanel lp = UIManager.Instance.RandomLoadingPanel;
		lp.Show();
		lp.SetOnDelayHide(AfterLoadingThenChange);
	}

	void OnChangeButtonClick()
	{
		StatisticalUtils.OnEvent("clothes", cf_.id_.Value.ToString());

		// 如果已经购买过
		if (Player.Instance.clothingBuyMap_[cf_.id_.Value].Value)
		{
			ShowChangeLoading();
		}
		// 没有购买过
		else
		{
			RealBuy();
		}
	}

	void RealBuy()
	{
		// 买付费服装
		if (GoodConfig.clothingDict_.ContainsKey(cf_.id_.Value))
		{
			Pay_Good_Clothing();
		}
		// 买自己的衣服
		else
		{
			SubAndBuy();
		}
	}

	void ShowWillGoToRecharge()
	{
		UIManager.Instance.infoDialogPanel.textLabel.localizeText = "info_quick_remove_lock_not_enough_diamond";
		UIManager.Instance.infoDialogPanel.OnOkFunc = GoToChargeOK;
		UIManager.Instance.infoDialogPanel.OnNoFunc = GoToChargeNo;
		UIManager.Instance.infoDialogPanel.Show();
	}

	/// <summary>
	/// The cost taken here is the clothing config's diamond cost, and the loading panel applies the
	/// clothing change only once it hides.
	/// </summary>
	void SubAndBuy()
	{
		// 更新钻石显示
		Player.Instance.diamondValue_.Value -= cf_.costDiamond_.Value;

		// 自己买服装
		Player.Instance.clothingBuyMap_[cf_.id_.Value].Value = true;

		UI_LoadingPanel lp = UIManager.Instance.RandomLoadingPanel;
		lp.Show();
		lp.SetOnDelayHide(AfterLoadingThenChange);

		// 验证购买
		Verify_HasBuy();

	}

	Goods GetClothingGood()
	{
		GoodConfig cf = GoodConfig.clothingDict_[cf_.id_.Value];

		Goods g = new Goods();
		g.Id = cf.id_;
		g.Type = Goods.GoodsType.forever;

		return g;
	}

	void Pay_Good_Clothing()
	{
		// 配置打点数据
		Goods g = GetClothingGood();

		StatisticEvent_PayGoods.Pay(g, 1, Pay_Good_Clothing_GoodCallBack);
	}

	void Pay_Good_Clothing_GoodCallBack(int r, Goods goods, int money)
	{
		// 表示成功
		if (r == 1)
		{
			// SubAndBuy subtracts the config cost locally, and the balance is then overwritten
			// with the money value the payment passes back.
			SubAndBuy();

			Player.Instance.diamondValue_.Value = money;
		}
		else if (r == -1)  // 表示弹出关闭
		{
			ShowWillGoToRecharge();
		}
		else
		{
			// For any other result, the recharge dialog appears only when the player's diamonds
			// are below the price.
			int realPrice = 0;

			if (GoodConfig.clothingDict_.ContainsKey(cf_.id_.Value))
			{
				GoodConfig cf = GoodConfig.clothingDict_[cf_.id_.Value];
				realPrice = cf.RealPrice;
			}
			else
			{
				realPrice = cf_.costDiamond_.Value;
			}
			// 购买失败(金币不够)
			if (Player.Instance.diamondValue_.Value < realPrice)
			{
				ShowWillGoToRecharge();
			}
		}
	}

	void AfterLoadingThenChange()
	{
		UIManager.Instance.ClothingPanel.Hide();

		LConsole.Log("   ---   换装");
		ChangeCloth();

		// 如果换装成功，则推送一个触屏事件
		TouchScreenEventManager.Instance.PushEvent_ByType(TouchScreenEventType.ChangeClothes);

		BatchSaveController.Instance.PushSaveRequest();
	}

	void ChangeCloth()
	{
		Player.Instance.clothingConfig_ = cf_;
	}

	bool GoToChargeOK()
	{
		UIManager.Instance.ClothingPanel.Hide();
		UIManager.Instance.GoRecharegePanel();
		return true;
	}

	bool GoToChargeNo()
	{
		return true;
	}

	public UILabel nameLabel;
	public UILabel descLabel;
	public UILabel buyCostLabel;
	public UILabel stateLabel;
	public UITexture iconTexture;
	public GameObject discountObj;
	public UILabel discountLabel;

	public ClothingChangeConfig cf_;
	bool hasBuy_ = false;
}
