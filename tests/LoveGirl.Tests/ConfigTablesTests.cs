using System.Collections.Generic;
using Xunit;

// The config tables (src/Resources/Config), the Localization table, PAY_CONF and the virtual
// server's goods file, loaded the way the game loads them (StartGame.LoadConfig).
public class ConfigTablesTests
{
	static void LoadAll()
	{
		Player.Instance.hasLoadConfig_ = false;
		StartGame.LoadConfig();
	}

	static void AssertText(string key)
	{
		Assert.NotEqual(key, Localization.instance.Get(key));
	}

	[Fact]
	public void EveryTableLoadsWithTheRowsItsJobsUse()
	{
		LoadAll();

		// J09: six tabs, the items the tutorial names, paid store items
		for (int t = (int)ROLL_Type.TYPE_FEED; t <= (int)ROLL_Type.TYPE_STORE; t++)
			Assert.True(ItemConfig.GetByType(t).Count >= 2);
		foreach (int id in new int[] { UI_GameItem.__feed_id_1__, UI_GameItem.__gift_id_1__, UI_GameItem.__action_little_id__, UI_GameItem.__gold_little_id__ })
			Assert.True(ItemConfig.dict_.ContainsKey(id));
		Assert.Equal(45, GoodConfig.itemDict_[34].RealPrice);

		// J12/J13: one date per relation value, each with its quick-finish good
		Assert.Equal(RelationConfig.relationValueToTagDescDict_.Count, DateConfig.dict_.Count);
		foreach (DateConfig d in DateConfig.dict_.Values)
			Assert.True(GoodConfig.dateItemDict_.ContainsKey(d.id_));
		// the points to each next level add up: 20, 20 + 30, 20 + 30 + 40
		Assert.Equal(90, RelationConfig.dict_[3].stackingHeartValueToNextLevel_.Value);

		// J14: the girl's outfits, one sold as a discounted good
		Assert.Equal(3, ClothingChangeConfig.girlClothingDict_[1].Count);
		Assert.Equal(90, GoodConfig.clothingDict_[3].RealPrice);

		// J10: a reaction for every event type
		for (int t = (int)TouchScreenEventConfig.EventType.Event_Void; t <= TouchScreenEventType.ChangeClothes; t++)
			Assert.NotEmpty(GirlEventConfig.GetByTypeId(t));

		// J22: level-up rewards name existing locks
		Assert.Equal(2, LevelUpAwardConfig.MinTargetLevel);
		foreach (LevelUpAwardConfig a in LevelUpAwardConfig.dict_.Values)
			foreach (List<int> l in new List<int>[] { a.vidoeIdList_, a.imageIdList_, a.extraVidoeIdList_, a.extraImageIdList_ })
				foreach (int lockId in l)
					Assert.True(LockConfig.dict_.ContainsKey(lockId));

		// J27/J28: activities, every wish coin has its good (01101050 is the free coin), awards
		Assert.Equal(3, ActivityConfig.GetListSortedById().Count);
		Assert.Same(GoodConfig.dict_["01101050"], GoodConfig.wishCoinConfigDict_[1]);
		foreach (int id in WishCoinConfig.dict_.Keys)
			Assert.True(GoodConfig.wishCoinConfigDict_.ContainsKey(id));
		Assert.True(WishAwardConfig.serverIdDict_["5"].isNothing_);
		Assert.NotNull(LockConfig.GetByTypeAndViewIndex(2, WishAwardConfig.serverIdDict_["6"].awardImageViewIndex_.Value));
		Assert.NotNull(LockConfig.GetByTypeAndViewIndex(1, WishAwardConfig.serverIdDict_["7"].awardVideoViewIndex_.Value));

		// J29: peach-tree levels and the manure goods the player names
		Assert.Equal(0, PeachTreeConfig.GetMinLevel());
		Assert.True(GoodConfig.dict_.ContainsKey(Player.Instance.peachTree_Manure_GoodId_1_.Value));
		Assert.True(GoodConfig.dict_.ContainsKey(Player.Instance.peachTree_Manure_GoodId_2_.Value));

		// J31: the photo game and spot-the-difference
		Assert.Equal(new int[] { 1, 3 }, new List<int>(SmallGameConfig.dict_.Keys).ToArray());

		// J25: recharge packs, their discount and pay keys
		Assert.Equal(3, RechargeConfig.dict_.Count);
		Assert.Equal(0.9f, RechargeCutConfig.dict_["3"].cut_, 3);
		Assert.Equal("diamond_11", PayConfUtils.GetPayKey(ADUtils.PayPlatform.GooglePay, "1"));
	}

	[Fact]
	public void TextKeysOfTheTablesAreLocalized()
	{
		LoadAll();
		foreach (ItemConfig x in ItemConfig.dict_.Values) { AssertText(x.name_); AssertText(x.desc_); }
		foreach (ClothingChangeConfig x in ClothingChangeConfig.dict_.Values) { AssertText(x.name_.Value); AssertText(x.buyDesc_.Value); }
		foreach (DateConfig x in DateConfig.dict_.Values) { AssertText(x.title_); AssertText(x.target_); }
		foreach (ActivityConfig x in ActivityConfig.dict_.Values) { AssertText(x.title_); AssertText(x.awardDesc_); }
		foreach (RelationConfig x in RelationConfig.dict_.Values) AssertText(x.desc_);
		foreach (Talk_GirlActive_Config x in Talk_GirlActive_Config.dict_.Values) { AssertText(x.body_); AssertText(x.think_ans_); }
		foreach (Talk_ManActive_Config x in Talk_ManActive_Config.dict_.Values) AssertText(x.ans_);
		foreach (WishAwardConfig x in WishAwardConfig.dict_.Values) AssertText(x.text_);
		Assert.Equal("11_3", Talk_GirlActive_Config.dict_[111].audio_think_);
	}

	[Fact]
	public void VirtualServerGoodsMatchTheGameGoods()
	{
		LoadAll();
		foreach (GoodConfig g in GoodConfig.dict_.Values)
		{
			gameserver.u3d.pay.goodsconf conf = gameserver.u3d.pay.goodsconf.Get(g.id_);
			Assert.NotNull(conf);
			Assert.Equal(g.RealPrice, conf.money);
			Assert.Equal(g.goodType_, (int)conf.type);
		}
	}
}
