using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The girl's and the player's state for the whole process: stats, currencies, tuning values and
/// scene flags. SaveManager reads and writes it; MainGame runs Init, Init_Property_CallBack,
/// SetDefaultValue and SetClothingDefaultBuy on the first main-scene entry of a process, before the
/// save is read.
/// </summary>
public class Player
{
	public const int MaxActionValue = 600;	// 行动值上限 (UI_MainPanel 显示 "/600")
	public const int MaxStateValue = 100;	// 饱食、健康、心情上限 (UI_PlayerStatePanel 显示 "/100")
	public const int ActiveGameLevel = 4;	// 从这一级起需要联网激活 (MainGame.DelayActiveGame)

	private static Player instance_ = null;

	public static Player Instance
	{
		get
		{
			if (instance_ == null)
			{
				instance_ = new Player();
			}
			return instance_;
		}
	}

	// 开机随机创建角色名称，读档时换成存档里的角色
	public PropertyCrypt<string> roleName_ = new PropertyCrypt<string>(Guid.NewGuid().ToString());
	public string rankingRoleName_ = string.Empty;

	// 属性
	public PropertyCrypt<int> heartLevel_ = new PropertyCrypt<int>(1);
	public PropertyCrypt<int> heartValueEachLevel_ = new PropertyCrypt<int>(0);
	public PropertyCrypt<float> heartValueEachLevel_Extra_ = new PropertyCrypt<float>(0f);
	public PropertyCrypt<int> curRelationValue_ = new PropertyCrypt<int>(1);
	public PropertyCrypt<int> hungeryValue_ = new PropertyCrypt<int>(0);
	public PropertyCrypt<int> healthValue_ = new PropertyCrypt<int>(0);
	public PropertyCrypt<int> moodValue_ = new PropertyCrypt<int>(0);
	public PropertyCrypt<int> actionValue_ = new PropertyCrypt<int>(0);
	public PropertyCrypt<int> goldValue_ = new PropertyCrypt<int>(0);
	public PropertyCrypt<int> diamondValue_ = new PropertyCrypt<int>(0);
	public PropertyCrypt<int> freeCoinCount_ = new PropertyCrypt<int>(0);
	public PropertyCrypt<bool> isFirstTimePlayLuckyRoll_ = new PropertyCrypt<bool>(true);

	public Dictionary<int, PropertyCrypt<bool>> clothingBuyMap_ = new Dictionary<int, PropertyCrypt<bool>>();
	public ClothingChangeConfig clothingConfig_;
	public Dictionary<int, PropertyCrypt<int>> smallGameScore_ = new Dictionary<int, PropertyCrypt<int>>();
	public Dictionary<int, PropertyCrypt<int>> itemUseCountDict_ = new Dictionary<int, PropertyCrypt<int>>();

	public PropertyCrypt<int> currentPeachTreeLevel_ = new PropertyCrypt<int>(0);
	public PropertyCrypt<int> peachTreeWateringCount_ = new PropertyCrypt<int>(0);
	public MoneyTree moneyTree_ = new MoneyTree();

	public List<string> cacheWishAwardServerIdList_ = new List<string>();

	// 声音
	public float audioEffectVolume_ = 1f;
	public float audioMusicVolume_ = 1f;
	public float audioVoiceVolume_ = 1f;
	public bool isVolumeOn = true;

	// 充值
	public PropertyCrypt<float> helpRechargeFactor_ = new PropertyCrypt<float>(1f);
	public bool isFirstRecharege_ = false;

	// 小游戏
	public PropertyCrypt<int> currentSmallGameId_ = new PropertyCrypt<int>(0);
	public PropertyCrypt<int> currentSmallGameScore_ = new PropertyCrypt<int>(0);
	public PropertyCrypt<int> currentSmallGameGold_ = new PropertyCrypt<int>(0);
	public PropertyCrypt<float> currentSmallGameAwardRatio_ = new PropertyCrypt<float>(1f);

	// 标志
	public bool isStartUp_ = true;
	public bool hasLoadConfig_ = false;
	public bool hasLoadSave_ = false;
	public bool hasPlayGame_ = false;
	public bool isInMainScene_ = false;
	public bool isFromSmallGame_ = false;
	public bool isReadSave_ = false;

	// 数值设定
	public PropertyCrypt<int> dateNeedActionVAlue_ = new PropertyCrypt<int>(10);			// 转一次幸运轮
	public PropertyCrypt<int> talkGirlActiveNeedActionValue_ = new PropertyCrypt<int>(5);	// 女友发起的聊天
	public PropertyCrypt<int> talkManActiveNeedActionValue_ = new PropertyCrypt<int>(5);	// 玩家发起的聊天
	public PropertyCrypt<int> playSmallGameNeedActionNum_ = new PropertyCrypt<int>(20);	// 玩一次小游戏
	public PropertyCrypt<int> addHungerCostDiamondValue_ = new PropertyCrypt<int>(5);		// 饱食补满
	public PropertyCrypt<int> addHealthCostDiamondValue_ = new PropertyCrypt<int>(5);		// 健康补满
	public PropertyCrypt<int> addMoodCostDiamondValue_ = new PropertyCrypt<int>(5);		// 心情补满
	public PropertyCrypt<int> quickRemoveLockDiamond_ = new PropertyCrypt<int>(10);		// 不在商品表里的锁，一键解锁
	// 属性低于 Value_1 (60) / Value_2 (30) 时（与 UI_HeadIcon 的两档相同），奖励乘 Ratio_1 / Ratio_2
	public PropertyCrypt<int> smallGamePropertyLowerThan_Value_1 = new PropertyCrypt<int>(60);
	public PropertyCrypt<int> smallGamePropertyLowerThan_Value_2 = new PropertyCrypt<int>(30);
	public PropertyCrypt<float> smallGamePropertyLowerThan_Ratio_1 = new PropertyCrypt<float>(0.8f);
	public PropertyCrypt<float> smallGamePropertyLowerThan_Ratio_2 = new PropertyCrypt<float>(0.5f);
	// 桃花树：Seg_1 级及以下用第一档价格和肥料
	public PropertyCrypt<int> peachTreeLevelSeg_1_ = new PropertyCrypt<int>(5);
	public PropertyCrypt<int> peachWateringCostGold_1_ = new PropertyCrypt<int>(100);
	public PropertyCrypt<int> peachWateringCostGold_2_ = new PropertyCrypt<int>(200);
	public PropertyCrypt<string> peachTree_Manure_GoodId_1_ = new PropertyCrypt<string>("01101070");
	public PropertyCrypt<string> peachTree_Manure_GoodId_2_ = new PropertyCrypt<string>("01101071");
	public PropertyCrypt<int> wateringCountPerDay_ = new PropertyCrypt<int>(3);
	// 幸运轮每一格的好感值，第一次转动必定停在第6格
	public static readonly int[] dateEventHeart_ = { 2, 4, 6, 2, 4, 6, 10, 2, 4, 6 };

	// 新游戏的初始值
	public const int DefaultStateValue = 80;
	public const int DefaultGold = 1000;
	public const int DefaultDiamond = 18;	// 与服务器的初始钻石相同 (GameServerConf init.money)

	private Player()
	{
	}

	#region 比例

	public float HeartValueRatio
	{
		get
		{
			RelationConfig cf;
			if (!RelationConfig.dict_.TryGetValue(heartLevel_.Value, out cf) || cf.heartValueToNextLevel_.Value <= 0)
			{
				return 1f;
			}
			return Mathf.Clamp01((float)heartValueEachLevel_.Value / cf.heartValueToNextLevel_.Value);
		}
	}

	public float ActionValueRatio
	{
		get { return Mathf.Clamp01((float)actionValue_.Value / MaxActionValue); }
	}

	public float HungerValueRatio
	{
		get { return Mathf.Clamp01((float)hungeryValue_.Value / MaxStateValue); }
	}

	public float HealthValueRatio
	{
		get { return Mathf.Clamp01((float)healthValue_.Value / MaxStateValue); }
	}

	public float MoodValueRatio
	{
		get { return Mathf.Clamp01((float)moodValue_.Value / MaxStateValue); }
	}

	/// <summary>
	/// Heart points gained inside the current relation (date) stage: the full cost of its levels
	/// below the current one plus the points of the current level.
	/// </summary>
	public int CurRelationHeartValue
	{
		get
		{
			int sum = heartValueEachLevel_.Value;
			List<int> idList = RelationConfig.GetIdListByRelationValue(curRelationValue_.Value);
			for (int i = 0; i < idList.Count; i++)
			{
				if (idList[i] < heartLevel_.Value)
				{
					sum += RelationConfig.dict_[idList[i]].heartValueToNextLevel_.Value;
				}
			}
			return sum;
		}
	}

	#endregion

	#region 初始化

	/// <summary>
	/// Builds the tables that depend on the loaded config. Runs again when a backup is restored.
	/// </summary>
	public void Init()
	{
		smallGameScore_.Clear();
		foreach (var kv in SmallGameConfig.dict_)
		{
			smallGameScore_[kv.Key] = new PropertyCrypt<int>(0);
		}
		itemUseCountDict_.Clear();
		LevelTurnManager.Instance.turnDict_.Clear();
	}

	public void Init_Property_CallBack()
	{
		// 先去掉再加上，再次初始化（读取备份）时不会重复注册
		heartValueEachLevel_.OnValueChange -= On_HeartValue_Change;
		heartValueEachLevel_.OnValueChange += On_HeartValue_Change;
		heartLevel_.OnValueChange -= On_HeartLevel_Change;
		heartLevel_.OnValueChange += On_HeartLevel_Change;
		actionValue_.OnValueChange -= On_ActionValue_Change;
		actionValue_.OnValueChange += On_ActionValue_Change;
		hungeryValue_.OnValueChange -= On_StateValue_Change;
		hungeryValue_.OnValueChange += On_StateValue_Change;
		healthValue_.OnValueChange -= On_StateValue_Change;
		healthValue_.OnValueChange += On_StateValue_Change;
		moodValue_.OnValueChange -= On_StateValue_Change;
		moodValue_.OnValueChange += On_StateValue_Change;
		diamondValue_.OnValueChange -= On_DiamondValue_Change;
		diamondValue_.OnValueChange += On_DiamondValue_Change;
	}

	/// <summary>
	/// New-game values; a save read afterwards replaces them.
	/// </summary>
	public void SetDefaultValue()
	{
		List<int> levels = RelationConfig.GetOrderdIdList();
		heartLevel_.SetValueWithoutEvent(levels.Count > 0 ? levels[0] : 1);
		SyncHeartLevel();
		heartValueEachLevel_.SetValueWithoutEvent(0);
		heartValueEachLevel_Extra_.SetValueWithoutEvent(0f);
		hungeryValue_.SetValueWithoutEvent(DefaultStateValue);
		healthValue_.SetValueWithoutEvent(DefaultStateValue);
		moodValue_.SetValueWithoutEvent(DefaultStateValue);
		actionValue_.SetValueWithoutEvent(MaxActionValue);
		goldValue_.SetValueWithoutEvent(DefaultGold);
		diamondValue_.SetValueWithoutEvent(DefaultDiamond);
		freeCoinCount_.SetValueWithoutEvent(0);
		isFirstTimePlayLuckyRoll_.SetValueWithoutEvent(true);
		currentPeachTreeLevel_.SetValueWithoutEvent(PeachTreeConfig.GetMinLevel());
		peachTreeWateringCount_.SetValueWithoutEvent(0);
		helpRechargeFactor_.SetValueWithoutEvent(1f);
		rankingRoleName_ = string.Empty;
		audioEffectVolume_ = 1f;
		audioMusicVolume_ = 1f;
		audioVoiceVolume_ = 1f;
		cacheWishAwardServerIdList_.Clear();
	}

	/// <summary>
	/// Every outfit gets an entry (the save can only set known ids); the free ones are owned and the
	/// first one is worn.
	/// </summary>
	public void SetClothingDefaultBuy()
	{
		List<int> ids = new List<int>(ClothingChangeConfig.dict_.Keys);
		ids.Sort();
		for (int i = 0; i < ids.Count; i++)
		{
			ClothingChangeConfig cf = ClothingChangeConfig.dict_[ids[i]];
			bool isFree = cf.costDiamond_.Value == 0 && !GoodConfig.clothingDict_.ContainsKey(ids[i]);
			if (!clothingBuyMap_.ContainsKey(ids[i]))
			{
				clothingBuyMap_[ids[i]] = new PropertyCrypt<bool>(isFree);
			}
			else
			{
				clothingBuyMap_[ids[i]].SetValueWithoutEvent(isFree);
			}
		}
		clothingConfig_ = ids.Count > 0 ? ClothingChangeConfig.dict_[ids[0]] : null;
	}

	#endregion

	#region 属性变化

	/// <summary>
	/// Heart points reaching the level's heartValueToNextLevel_ raise the level at once, carrying
	/// the rest over; the award request for the new levels is batched by BatchLevelUpController. At
	/// the top level the points stop at full. A save being read does not level up.
	/// </summary>
	private void On_HeartValue_Change(PropertyCrypt<int> sender, int oldValue, int newValue)
	{
		if (isReadSave_)
		{
			return;
		}

		int value = Mathf.Max(newValue, 0);
		RelationConfig cf;
		while (RelationConfig.dict_.TryGetValue(heartLevel_.Value, out cf) && cf.heartValueToNextLevel_.Value > 0
			&& value >= cf.heartValueToNextLevel_.Value)
		{
			if (!RelationConfig.dict_.ContainsKey(heartLevel_.Value + 1))
			{
				value = cf.heartValueToNextLevel_.Value;
				break;
			}

			value -= cf.heartValueToNextLevel_.Value;
			heartValueEachLevel_.SetValueWithoutEvent(value);
			heartLevel_.Value += 1;

			LConsole.Log("亲密度升级 : " + heartLevel_.Value);
			LevelTurnManager.Instance.AddTurn(heartLevel_.Value);
			BatchLevelUpController.Instance.PushLevelUp(heartLevel_.Value);
		}

		if (value != heartValueEachLevel_.Value)
		{
			heartValueEachLevel_.SetValueWithoutEvent(value);
		}
	}

	private void On_HeartLevel_Change(PropertyCrypt<int> sender, int oldValue, int newValue)
	{
		SyncHeartLevel();
	}

	/// <summary>
	/// The relation (date stage) and the heart_level condition of achievements and locks follow
	/// the heart level.
	/// </summary>
	private void SyncHeartLevel()
	{
		RelationConfig cf;
		if (RelationConfig.dict_.TryGetValue(heartLevel_.Value, out cf))
		{
			curRelationValue_.Value = cf.relationValue_.Value;
		}

		PropertyCrypt<int> condition;
		if (AchievementManager.Instance.conditionDict_.TryGetValue(AchievementManager.Tag_HeartLevel, out condition))
		{
			condition.Value = heartLevel_.Value;
		}
	}

	private void On_ActionValue_Change(PropertyCrypt<int> sender, int oldValue, int newValue)
	{
		int value = Mathf.Clamp(newValue, 0, MaxActionValue);
		if (value != newValue)
		{
			sender.SetValueWithoutEvent(value);
		}
	}

	private void On_StateValue_Change(PropertyCrypt<int> sender, int oldValue, int newValue)
	{
		int value = Mathf.Clamp(newValue, 0, MaxStateValue);
		if (value != newValue)
		{
			sender.SetValueWithoutEvent(value);
		}

		if (value == oldValue || !isInMainScene_)
		{
			return;
		}

		if (value > oldValue)
		{
			UIManager.Instance.playerStateChangeEffect.Change_Add();
		}
		else
		{
			UIManager.Instance.playerStateChangeEffect.Change_Sub();
		}
	}

	/// <summary>
	/// Diamonds are the server's: MainGame.LoadGame sets them to its balance. A change made here
	/// alone (a refill, an outfit or lock that is no server good, a wish award) is handed on to the
	/// in-process virtual server, so its balance stays the player's; after a purchase the server's
	/// own balance comes back unchanged. A save being read changes nothing there.
	/// </summary>
	private void On_DiamondValue_Change(PropertyCrypt<int> sender, int oldValue, int newValue)
	{
		if (isReadSave_ || !VirtualServerUtils.IsUseVirtualServer(MWWW.SERVERADDR))
		{
			return;
		}
		int serverValue = gameserver.u3d.gameserverid.GetMoney(MWWW.APPPACKAGE);
		if (newValue != serverValue)
		{
			gameserver.u3d.gameserverid.EarnMoney(MWWW.APPPACKAGE, newValue - serverValue);
		}
	}

	#endregion

	#region 存档

	/// <summary>
	/// Saving is allowed once the save of this entry has been read and the tutorial is over.
	/// </summary>
	public bool CheckCanSave()
	{
		return hasLoadSave_ && HelpManager.Instance.HasFinishEvent;
	}

	public void SafeBatchSave()
	{
		if (CheckCanSave())
		{
			BatchSaveController.Instance.PushSaveRequest();
		}
	}

	#endregion

	#region 加成

	/// <summary>
	/// A well cared-for girl gives full gains: when hunger, health or mood is below
	/// smallGamePropertyLowerThan_Value_2 (or _1) a positive gain is scaled by Ratio_2 (or Ratio_1),
	/// the same rule as the small-game awards. Costs (negative values) stay whole.
	/// </summary>
	public int GetValueAfterBuff(int value)
	{
		if (value <= 0)
		{
			return value;
		}
		return Mathf.RoundToInt(value * GetStateRatio());
	}

	private float GetStateRatio()
	{
		int lowest = Mathf.Min(hungeryValue_.Value, Mathf.Min(healthValue_.Value, moodValue_.Value));
		if (lowest < smallGamePropertyLowerThan_Value_2.Value)
		{
			return smallGamePropertyLowerThan_Ratio_2.Value;
		}
		if (lowest < smallGamePropertyLowerThan_Value_1.Value)
		{
			return smallGamePropertyLowerThan_Ratio_1.Value;
		}
		return 1f;
	}

	/// <summary>
	/// The heart multiplier of the current peach-tree level (1 = no buff).
	/// </summary>
	public float GetHeartBuffFromPeachTree()
	{
		PeachTreeConfig cf = PeachTreeConfig.GetConfigByLevel(currentPeachTreeLevel_.Value);
		return cf != null ? cf.heartBuff_ : 1f;
	}

	public void ResetRechargeFactor()
	{
		helpRechargeFactor_.Value = 1f;
	}

	#endregion

	#region 道具、约会

	/// <summary>
	/// Pays the item's gold (and its diamonds when it is not a server good: those the caller sets
	/// from the server's balance) and applies its effects. With awardHeart2_ set the heart gain is
	/// a random value between awardHeart_ and awardHeart2_.
	/// </summary>
	public void UseItem(int itemId)
	{
		ItemConfig ic;
		if (!ItemConfig.dict_.TryGetValue(itemId, out ic))
		{
			LConsole.LogError("UseItem, 物品不存在 : " + itemId);
			return;
		}

		goldValue_.Value -= ic.gold_.Value;
		if (!GoodConfig.itemDict_.ContainsKey(itemId))
		{
			diamondValue_.Value -= ic.diamond_;
		}

		int heart = ic.awardHeart_;
		if (ic.awardHeart2_ != 0)
		{
			heart = UnityEngine.Random.Range(Mathf.Min(ic.awardHeart_, ic.awardHeart2_), Mathf.Max(ic.awardHeart_, ic.awardHeart2_) + 1);
		}

		hungeryValue_.Value += ic.awardHunger_;
		healthValue_.Value += ic.awardHealth_;
		moodValue_.Value += ic.awardMood_;
		actionValue_.Value += ic.awardAction_;
		goldValue_.Value += ic.awardGold_;
		heartValueEachLevel_.Value += heart;

		if (!itemUseCountDict_.ContainsKey(itemId))
		{
			itemUseCountDict_[itemId] = new PropertyCrypt<int>(0);
		}
		itemUseCountDict_[itemId].Value += 1;

		Hashtable ht = new Hashtable();
		UIUtil.AddToHashTable(ht, (int)BubbleFontType.bft_Heart, heart);
		UIUtil.AddToHashTable(ht, (int)BubbleFontType.bft_hungery, ic.awardHunger_);
		UIUtil.AddToHashTable(ht, (int)BubbleFontType.bft_mood, ic.awardMood_);
		UIUtil.AddToHashTable(ht, (int)BubbleFontType.bft_healthy, ic.awardHealth_);
		UIUtil.AddToHashTable(ht, (int)BubbleFontType.bft_action, ic.awardAction_);
		UIUtil.AddToHashTable(ht, (int)BubbleFontType.bft_gold, ic.awardGold_);
		PlayBubble(ht);

		SafeBatchSave();
	}

	/// <summary>
	/// The lucky wheel stopped on slot index of date dateId: the slot's heart points, after the
	/// buffs, go to the current level (fractions add up in heartValueEachLevel_Extra_).
	/// </summary>
	public void OnDateEvent(int dateId, int index, bool success)
	{
		LConsole.Log("约会事件 dateId : " + dateId + ", index : " + index + ", success : " + success);
		if (!success)
		{
			return;
		}

		float heartFloat = GetValueAfterBuff(dateEventHeart_[index % dateEventHeart_.Length]) * GetHeartBuffFromPeachTree();
		int heartInteger = Mathf.FloorToInt(heartFloat);
		float heartExtra = heartFloat - heartInteger;

		float curHeartExtra = heartValueEachLevel_Extra_.Value + heartExtra;
		int curHeartExtraOverflow = Mathf.FloorToInt(curHeartExtra);
		heartValueEachLevel_Extra_.Value = curHeartExtra - curHeartExtraOverflow;
		heartValueEachLevel_.Value += heartInteger + curHeartExtraOverflow;

		Hashtable ht = new Hashtable();
		UIUtil.AddToHashTable(ht, (int)BubbleFontType.bft_Heart, heartInteger, heartExtra);
		PlayBubble(ht);

		SafeBatchSave();
	}

	/// <summary>
	/// Wish awards that arrived outside the main scene, applied once it is open again.
	/// </summary>
	public void ProcessCachedWishAward()
	{
		if (!isInMainScene_ || cacheWishAwardServerIdList_.Count == 0)
		{
			return;
		}
		List<string> list = new List<string>(cacheWishAwardServerIdList_);
		cacheWishAwardServerIdList_.Clear();
		for (int i = 0; i < list.Count; i++)
		{
			WishAwardProcess.Process(list[i]);
		}
	}

	#endregion

	#region 小游戏

	/// <summary>
	/// The best score of the current small game.
	/// </summary>
	public int GetSmallGameScore()
	{
		PropertyCrypt<int> score;
		if (smallGameScore_.TryGetValue(currentSmallGameId_.Value, out score))
		{
			return score.Value;
		}
		return 0;
	}

	public bool IsSmallGameBreakTheTape(int score)
	{
		return score > GetSmallGameScore();
	}

	public void SetCurrentSmallGameScore(int score)
	{
		currentSmallGameScore_.Value = score;
		if (!smallGameScore_.ContainsKey(currentSmallGameId_.Value))
		{
			smallGameScore_[currentSmallGameId_.Value] = new PropertyCrypt<int>(0);
		}
		if (score > smallGameScore_[currentSmallGameId_.Value].Value)
		{
			smallGameScore_[currentSmallGameId_.Value].Value = score;
		}
	}

	/// <summary>
	/// Gold for a score: score times ratio, scaled by the award ratio fixed at the start (lower
	/// when the girl's needs were low).
	/// </summary>
	public int GetSmallGameAwardGold(int score, float ratio)
	{
		return Mathf.FloorToInt(score * ratio * currentSmallGameAwardRatio_.Value);
	}

	/// <summary>
	/// Back in the main scene: the game's action cost is paid, then the gold won and the config
	/// awards of the game (gains scaled by the award ratio, costs whole).
	/// </summary>
	public void AfterSmallGame()
	{
		SmallGameConfig cf;
		if (!SmallGameConfig.dict_.TryGetValue(currentSmallGameId_.Value, out cf))
		{
			LConsole.LogError("AfterSmallGame, 小游戏不存在 : " + currentSmallGameId_.Value);
			return;
		}

		float ratio = currentSmallGameAwardRatio_.Value;
		int heart = ScaleAward(cf.awardHeart_, ratio);
		int hunger = ScaleAward(cf.awardHunger_, ratio);
		int health = ScaleAward(cf.awardHealth_, ratio);
		int mood = ScaleAward(cf.awardMood_, ratio);
		int gold = ScaleAward(cf.awardGold_, ratio) + currentSmallGameGold_.Value;
		int action = -Mathf.Abs(playSmallGameNeedActionNum_.Value);

		actionValue_.Value += action;
		hungeryValue_.Value += hunger;
		healthValue_.Value += health;
		moodValue_.Value += mood;
		goldValue_.Value += gold;
		heartValueEachLevel_.Value += heart;

		currentSmallGameGold_.Value = 0;

		Hashtable ht = new Hashtable();
		UIUtil.AddToHashTable(ht, (int)BubbleFontType.bft_Heart, heart);
		UIUtil.AddToHashTable(ht, (int)BubbleFontType.bft_hungery, hunger);
		UIUtil.AddToHashTable(ht, (int)BubbleFontType.bft_mood, mood);
		UIUtil.AddToHashTable(ht, (int)BubbleFontType.bft_healthy, health);
		UIUtil.AddToHashTable(ht, (int)BubbleFontType.bft_action, action);
		UIUtil.AddToHashTable(ht, (int)BubbleFontType.bft_gold, gold);
		PlayBubble(ht);

		SafeBatchSave();
	}

	private void PlayBubble(Hashtable ht)
	{
		if (isInMainScene_)
		{
			UIManager.Instance.PlayBubbleFont(ht);
		}
	}

	private static int ScaleAward(int value, float ratio)
	{
		return value > 0 ? Mathf.FloorToInt(value * ratio) : value;
	}

	#endregion

	#region 声音、场景

	public void SetAudioEffectVolume(float v)
	{
		audioEffectVolume_ = v;
	}

	public void SetAudioMusicVolume(float v)
	{
		audioMusicVolume_ = v;
		if (isInMainScene_)
		{
			UIManager.Instance.loopAudio.volume = v;
		}
	}

	public void SetAudioVoiceVolume(float v)
	{
		audioVoiceVolume_ = v;
	}

	public void JumpToScene(string sceneName)
	{
		// MainGame.Awake sets it again when the main scene opens
		isInMainScene_ = false;
		JumpController.JumpToScene(sceneName);
	}

	#endregion
}
