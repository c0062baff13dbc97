/*
 * Runs the peach tree panel, where the player pays gold to water or diamonds to fertilize the
 * tree, and a weighted roll then raises, lowers or keeps its level. Watering charges locally and
 * rolls when its animation ends. Fertilizing rolls only after both its animation and the payment
 * callback report back, joined through a two-count lock. Roll changes
 * Player.Instance.currentPeachTreeLevel_, replays the old level's tree frames, then swaps in the
 * new level's texture and plays an up, down or stay effect. isWorking_ is held for that whole
 * chain and blocks clicks, Hide and label refresh until the last effect finishes.
 */
using UnityEngine;

public class UI_PeachTreePanel : UI_PanelBase {

	public UILabel levelNumberLabel_;
	public UILabel heartBuffLabel_;
	public UILabel wateringCountLabel_;
	public UILabel manureCostDiamondLabel_;
	public UILabel wateringCostGoldLabel_;
	public UITexture peachTreeLevelTexture_;
	
	public UITextureAnimation peachTreeLevelAnim_;
	
	public UITextureAnimation peachTreeWateringAnim_;
	public UITextureAnimation peachTreeManureAnim_;
	public UITextureAnimation peachTreeLevelUpAnim_;
	public UITextureAnimation peachTreeLevelDownAnim_;
	public UITextureAnimation peachTreeLevelStayAnim_;
	
	/// <summary>
	/// True from the start of a watering or fertilize until the result effect finishes or the
	/// payment fails; clicks, Hide and Update all return early while it is set.
	/// </summary>
	private bool isWorking_ = false;
	
	public const int OperateResult_LevelUp		= 1;
	public const int OperateResult_LevelDown	= 2;
	public const int OperateResult_LevelStay	= 3;
	
	/// <summary>
	/// Outcome chosen by Roll and read by OnLevelUpAnimFinish to pick the effect and sound;
	/// OnLevelStay overwrites it, so a capped up or down roll plays the stay effect.
	/// </summary>
	private int curResult_;
	
	/// <summary>
	/// Prefix of the tree texture resource names, followed by the level index and a frame number.
	/// </summary>
	public const string TexturePreName 			= "treeLV";
	
	/// <summary>
	/// Counts down the two events a fertilize waits for, the animation end and a successful
	/// payment, before rolling.
	/// </summary>
	private CountLock manureCountLock_ = new CountLock();
	
	public override void Show ()
	{
		base.Show ();
		// Touch operation of the screen behind is switched off while the panel is open and
		// switched back on in Hide.
		UIManager.Instance.uiTouchScreenManager.EnableOperate = false;
		// The animated tree stays hidden until a roll plays it; the static texture shows the
		// current level meanwhile.
		peachTreeLevelAnim_.gameObject.SetActive(false);
		
		SetTextureFromCurrentLevel();
		RefreshCostLabel();
	}
	
	private void RefreshCostLabel()
	{
		manureCostDiamondLabel_.text = GetCostDiamond().ToString();
		wateringCostGoldLabel_.text = GetCostGold().ToString();
	}

	public override void Hide ()
	{
		// Hiding during an operation is refused; the panel stays open until isWorking_ is cleared.
		if(isWorking_)
			return;
		
		manureCountLock_.Clear();
		
		
		base.Hide();
		UIManager.Instance.uiTouchScreenManager.EnableOperate = true;
		// 卸载贴图
		peachTreeLevelTexture_.material.mainTexture = null;
		peachTreeLevelAnim_.uiTexture.material.mainTexture = null;
		peachTreeLevelAnim_.textureArray = null;
		
		DynamicUIManager.Instance.UnLoadPrefab("PeachTreePanelObj");
	}
	
	private void SetTextureFromCurrentLevel()
	{
		peachTreeLevelTexture_.gameObject.SetActive(true);
		Texture tempTexture = null;
		int index = GetIndexFromLevel(Player.Instance.currentPeachTreeLevel_.Value);
		// Loads frame 1 for the current level's index; for example, level 6 gives index 2 and the
		// resource PeachTree/treeLV2-1.
		tempTexture = (Resources.Load("PeachTree/" + TexturePreName + index.ToString() + "-1",typeof(Texture))) as Texture;
		peachTreeLevelTexture_.material.mainTexture = tempTexture;
		peachTreeLevelTexture_.MakePixelPerfect();
	}
	
	private void PlayLevelUpAnimFromLevel(int level)
	{
		int selectedPeachTextureIndex = GetIndexFromLevel(level);
		
		// The static tree hides while the animated copy plays; SetTextureFromCurrentLevel shows it
		// again when the animation finishes.
		peachTreeLevelTexture_.gameObject.SetActive(false);
		
		string pathPre = "PeachTree/treeLV" + selectedPeachTextureIndex.ToString() + "-";

		Texture tempTexture1 = Resources.Load(pathPre + "1", typeof(Texture)) as Texture;
		Texture tempTexture2 = Resources.Load(pathPre + "2", typeof(Texture)) as Texture;
		Texture tempTexture3 = Resources.Load(pathPre + "3", typeof(Texture)) as Texture;

		// Seven frames cycle the three loaded textures twice and end back on frame 1, matching the
		// static texture of that index.
		peachTreeLevelAnim_.textureArray = new Texture2D[7];
		peachTreeLevelAnim_.textureArray[0] = tempTexture1 as Texture2D;
		peachTreeLevelAnim_.textureArray[1] = tempTexture2 as Texture2D;
		peachTreeLevelAnim_.textureArray[2] = tempTexture3 as Texture2D;
		peachTreeLevelAnim_.textureArray[3] = tempTexture1 as Texture2D;
		peachTreeLevelAnim_.textureArray[4] = tempTexture2 as Texture2D;
		peachTreeLevelAnim_.textureArray[5] = tempTexture3 as Texture2D;
		peachTreeLevelAnim_.textureArray[6] = tempTexture1 as Texture2D;
		

		// When this sequence ends, OnLevelUpAnimFinish switches to the new level's texture and
		// plays the result effect.
		peachTreeLevelAnim_.OnFinish = OnLevelUpAnimFinish;
		
		peachTreeLevelAnim_.uiTexture.material.mainTexture = tempTexture1;
		peachTreeLevelAnim_.uiTexture.MakePixelPerfect();
		peachTreeLevelAnim_.Play();
	}
	
	/// <summary>
	/// Maps a level to a texture index: 0 gives 1, and any other level gives level divided by 4
	/// rounded up, so levels 1 to 4 share index 1, levels 5 to 8 share index 2, and level 9 gives
	/// index 3.
	/// </summary>
	public int GetIndexFromLevel(int level)
	{
		int selectedPeachTextureIndex = 0;
		if(level == 0)
			selectedPeachTextureIndex = 1;
		else
		{
			float tempFloat = (float)level;
		 	selectedPeachTextureIndex = Mathf.CeilToInt(tempFloat/4.0f);
		}
		LConsole.Log("桃花树等级 ： " + level + "； 播放的动画索引 ： " + selectedPeachTextureIndex);
		return selectedPeachTextureIndex;
	}
	
	private void OnLevelUpAnimFinish()
	{
		// The current level already holds the roll's result, so the tree now shows the new stage.
		SetTextureFromCurrentLevel();
		if(curResult_ == OperateResult_LevelUp)
		{
			peachTreeLevelUpAnim_.OnFinish = OnLevelUpAnim2_Finish;
			peachTreeLevelUpAnim_.Play();
			UIManager.Instance.PlayOneShot(UIManager.Instance.audioReferenceList_.xing_yun);
			
		}
		else if(curResult_ == OperateResult_LevelDown)
		{
			peachTreeLevelDownAnim_.OnFinish = OnLevelUpAnim2_Finish;
			peachTreeLevelDownAnim_.Play();
			UIManager.Instance.PlayOneShot(UIManager.Instance.audioReferenceList_.dao_mei);
		}
		else
		{
			peachTreeLevelStayAnim_.OnFinish = OnLevelUpAnim2_Finish;
			peachTreeLevelStayAnim_.Play();
			UIManager.Instance.PlayOneShot(UIManager.Instance.audioReferenceList_.dao_mei);
		}
	}
	
	private void OnLevelUpAnim2_Finish()
	{
		// Ends the chain begun by a watering or fertilize; from here the panel accepts clicks,
		// Hide and label updates again.
		isWorking_ = false;
	}
	
	private int GetCostGold()
	{
		// Levels up to and including peachTreeLevelSeg_1_ use the first price and higher levels
		// the second; GetManureGoodConfig splits on the same boundary.
		if(Player.Instance.currentPeachTreeLevel_.Value <= Player.Instance.peachTreeLevelSeg_1_.Value)
		{
			return Player.Instance.peachWateringCostGold_1_.Value;
		}
		else
		{
			return Player.Instance.peachWateringCostGold_2_.Value;
		}
	}
	
	private GoodConfig GetManureGoodConfig()
	{
		if(Player.Instance.currentPeachTreeLevel_.Value <= Player.Instance.peachTreeLevelSeg_1_.Value)
		{
			// Indexes the dictionary directly, so the configured good id must be present in
			// GoodConfig.dict_.
			return GoodConfig.dict_[Player.Instance.peachTree_Manure_GoodId_1_.Value];
		}
		else
		{
			return GoodConfig.dict_[Player.Instance.peachTree_Manure_GoodId_2_.Value];
		}
	}
	
	private int GetCostDiamond()
	{
		GoodConfig good = GetManureGoodConfig();
		return good.price_.Value;
	}
	
	private void OnClick_Watering()
	{
		if(isWorking_)
			return;
		
		// With waterings left, the player confirms the gold price, which replaces #gold# in the
		// localized text; with none left, the dialog offers fertilizing instead.
		if(Player.Instance.peachTreeWateringCount_.Value > 0)
		{
			UI_InfoDialogPanel panel = UIManager.Instance.infoDialogPanel;
			string tempTxt = Localization.instance.Get("info_peach_tree_watering_cost");
			int cost = GetCostGold();
			tempTxt = tempTxt.Replace("#gold#", cost.ToString());
			panel.textLabel.text = tempTxt;
			panel.OnOkFunc = OnOk_ToWatering;
			panel.OnNoFunc = OnNo_NotWatering;
			panel.Show();
		}
		else
		{
			UI_InfoDialogPanel panel = UIManager.Instance.infoDialogPanel;
			panel.textLabel.localizeText = "info_peach_tree_no_watering_then_continue_to_manure";
			panel.OnOkFunc = OnOk_ContinueToManure;
			panel.OnNoFunc = OnNo_NoManure;
			panel.Show();
		}
	}
	
	private void OnClick_Manure()
	{
		if(isWorking_)
			return;
		
		int cost = GetCostDiamond();
		// Diamonds are only checked here, not subtracted; the balance is replaced from the payment
		// callback's money value.
		if(Player.Instance.diamondValue_.Value >= cost)
		{
			ManureOperate();
		}
		else
		{
			UI_InfoDialogPanel panel = UIManager.Instance.infoDialogPanel;
			panel.textLabel.localizeText = "info_quick_add_property_no_diamond";
			panel.Show();
		}
	}
	
	/// <summary>
	/// Gold is checked again on confirm; if it is short, the same dialog panel is reused with its
	/// callbacks cleared, and false is returned to it.
	/// </summary>
	private bool OnOk_ToWatering()
	{
		int cost = GetCostGold();
		if(Player.Instance.goldValue_.Value >= cost)
		{
			WateringOperate();
		}
		else
		{
			UI_InfoDialogPanel panel = UIManager.Instance.infoDialogPanel;
			
			panel.textLabel.localizeText = "info_small_game_not_enough_gold";
			panel.OnOkFunc = null;
			panel.OnNoFunc = null;
			panel.Show();
			
			return false;
		}
		
		return true;
	}
	
	private bool OnNo_NotWatering()
	{
		return true;
	}
	
	private bool OnOk_ContinueToManure()
	{
		ManureOperate();
		return true;
	}
	
	private bool OnNo_NoManure()
	{
		return true;
	}
	
	private void WateringOperate()
	{
		manureCountLock_.Clear();
		
		isWorking_ = true;
		int cost = GetCostGold();
		// Gold and one watering are taken before the animation and roll, so both are spent
		// whatever the outcome.
		Player.Instance.goldValue_.Value -= cost;
		Player.Instance.peachTreeWateringCount_.Value--;
		peachTreeWateringAnim_.OnFinish = OnWateringAnimFinish;
		peachTreeWateringAnim_.Play();
		
		StatisticalUtils.OnEvent("buy_goods","gold","buy_goods_gold_peachtree#" + cost.ToString());
		StatisticalUtils.OnEvent("peach_tree","watering");
	}
	
	private void OnWateringAnimFinish()
	{
		Roll(false);
	}
	
	private void Roll(bool isManure)
	{
		// Watering passes isManure false and fertilizing passes true; fertilizing turns a down
		// roll into a stay, so it never lowers the level.
		int rollResult = GetPeachTreeResult();
		if(isManure)
		{
			if(rollResult == OperateResult_LevelDown)
			{
				rollResult = OperateResult_LevelStay;
			}
		}
		
		curResult_ = rollResult;
		if(rollResult == OperateResult_LevelUp)
		{
			LConsole.Log("桃花树升级！");
			// At the max level an up roll plays the stay animation, and curResult_ becomes LevelStay.
			if(Player.Instance.currentPeachTreeLevel_.Value < PeachTreeConfig.GetMaxLevel())
			{
				Player.Instance.currentPeachTreeLevel_.Value++;
				OnLevelUp();
			}
			else
				OnLevelStay();
			
			// Costs refresh after a level change because the new level may cross
			// peachTreeLevelSeg_1_ and change both prices.
			RefreshCostLabel();
		}
		else if(rollResult == OperateResult_LevelDown)
		{
			LConsole.Log("桃花树降级！");
			// At the minimum level a down roll becomes a stay, as a capped up roll does.
			if(Player.Instance.currentPeachTreeLevel_.Value > PeachTreeConfig.GetMinLevel())
			{
				Player.Instance.currentPeachTreeLevel_.Value--;
				OnLevelDown();
			}
			else
				OnLevelStay();
			
			RefreshCostLabel();
		}
		else if(rollResult == OperateResult_LevelStay)
		{

			// A stay needs no cost refresh because the level has not changed.
			LConsole.Log("桃花树保持！");
			OnLevelStay();
		}

	}
	
	private void OnLevelUp()
	{
		// The level has just been incremented, so one is taken off to replay the stage the player
		// had before the change; a level of 0 is passed as is.
		int level = 0;
		if(Player.Instance.currentPeachTreeLevel_.Value == 0)
			level = 0;
		else
			level = Player.Instance.currentPeachTreeLevel_.Value-1;
		PlayLevelUpAnimFromLevel(level);
	}
	
	private void OnLevelDown()
	{
		// Adds one back after the decrement to replay the stage before the drop.
		int level = Player.Instance.currentPeachTreeLevel_.Value+1;
		PlayLevelUpAnimFromLevel(level);
	}
	
	private void OnLevelStay()
	{
		curResult_ = OperateResult_LevelStay;
		PlayLevelUpAnimFromLevel(Player.Instance.currentPeachTreeLevel_.Value);
	}
	
    public static int GetPeachTreeResult()
    {
		PeachTreeConfig config = PeachTreeConfig.GetConfigByLevel(Player.Instance.currentPeachTreeLevel_.Value);
		if(config != null)
		{
			// Chances are stacked into cumulative bounds, and one uniform draw in 0 to 1 picks the
			// band. For example, chances of up 0.3, down 0.2 and stay 0.5 give bounds 0.3, 0.5 and
			// 1.0, so a draw of 0.42 returns LevelDown. A draw above the summed chances also
			// returns a stay.
			float	criticalValueMid	= config.levelUpChance_;
			float	criticalValueRight	= criticalValueMid + config.levelDownChance_;
			float	criticalValueMax	= criticalValueRight + config.levelStayChance_;
			float	randomVal			= UnityEngine.Random.Range(0.0f, 1.0f);
	
			if (randomVal >= 0.0f && randomVal <= criticalValueMid)
			{
				return OperateResult_LevelUp;
			}
			else if (randomVal > criticalValueMid && randomVal <= criticalValueRight)
			{
				return OperateResult_LevelDown;
			}
			else if (randomVal > criticalValueRight && randomVal <= criticalValueMax)
			{
				return OperateResult_LevelStay;
			}
			else
				return OperateResult_LevelStay;
		}
		else
		{
			// A level with no config is treated as a stay.
			LConsole.LogWarning("桃花树，找不到对应的等级，操作结果-保持等级不变");
			return OperateResult_LevelStay;
		}
    }
	
	private void ManureOperate()
	{
		isWorking_ = true;
		
		// The callback runs once two decrements arrive, one from OnManureAnimFinish and one from a
		// successful payment, in either order.
		manureCountLock_.Reset(2, On_ManureAnimFinish_And_NetworkFinish);
		
		peachTreeManureAnim_.OnFinish = OnManureAnimFinish;
		peachTreeManureAnim_.Play();
		GoodConfig good = GetManureGoodConfig();
		
		Goods goods = new Goods();
		goods.Id 	= good.id_;
		goods.Type 	= Goods.GoodsType.immediate;
		
		StatisticalUtils.OnEvent("peach_tree","fertilize");
		// Pays for one unit of the manure good as an immediate goods type; the result arrives in
		// Pay_Good_Manure_CallBack.
		StatisticEvent_PayGoods.Pay(goods, 1, Pay_Good_Manure_CallBack);
	}
	
	private void OnManureAnimFinish()
	{
		manureCountLock_.Decrement();
	}
	
	private void On_ManureAnimFinish_And_NetworkFinish()
	{
		Roll(true);
	}

	private void Pay_Good_Manure_CallBack(int r, Goods goods, int money)
	{
		// An r of 1 marks success; the diamond balance is set to the money value passed back
		// rather than reduced locally.
		if (r == 1)
	    {
			LConsole.Log("施肥成!");
			Player.Instance.diamondValue_.Value = money;
			
			manureCountLock_.Decrement();
	    }
	    else
	    {
			LConsole.LogWarning("施肥失败 ： r = " + r);
			UI_InfoDialogPanel panel = UIManager.Instance.infoDialogPanel;
			panel.textLabel.localizeText = "info_wish_network_error";
			panel.Show();
			
			// On failure the working flag is dropped and the lock cleared; no level or currency
			// changes are made here.
			isWorking_ = false;
			manureCountLock_.Clear();
	    }
	}
	
	private void Update()
	{
		// 升级过程中，不要刷新label值，因为还没有根据当前等级，播放相应的提升动画
		if(isWorking_)
			return;
		
		// Each value is compared with its cached copy, so a label is rewritten only when the value
		// changes.
		int currentLevel = Player.Instance.currentPeachTreeLevel_.Value;
		if(currentLevel != last_level_)
		{
			last_level_ = currentLevel;
			levelNumberLabel_.text = last_level_.ToString();
		}
		
		float heartBuff = Player.Instance.GetHeartBuffFromPeachTree();
		if(!Mathf.Approximately(heartBuff,last_heart_buff_))
		{
			last_heart_buff_ = heartBuff;
			LConsole.Log("peach tree, last_heart_buff_ : " + last_heart_buff_);
			// The buff fraction is shown as a rounded percentage; for example, 0.153 becomes 15%.
			int heartBuffInt = Mathf.RoundToInt(last_heart_buff_ * 100);
			LConsole.Log("peach tree, last_heart_buff, int : " + heartBuffInt);
			heartBuffLabel_.text = heartBuffInt.ToString() + "%";
		}
		
		int currentWateringCount = Player.Instance.peachTreeWateringCount_.Value;
		if(currentWateringCount != last_watering_count_)
		{
			last_watering_count_ = currentWateringCount;
			wateringCountLabel_.text = "( " + last_watering_count_.ToString() + " )";
		}
	}
	
	/// <summary>
	/// These start at -1 so the first frame writes every label, unless a watched value is itself
	/// -1.
	/// </summary>
	private int last_level_ = -1;
	private float last_heart_buff_ = -1;
	private int last_watering_count_ = -1;
}
