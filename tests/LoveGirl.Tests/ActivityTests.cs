using System;
using UnityEngine;
using Xunit;

public class ActivityTests
{
	// Hours pass while the game is closed: every time the game and its server recorded for the
	// growing fruits moves that far back.
	static void Pass(double hours)
	{
		Func<string, string> back = s => DateTime.FromBinary(long.Parse(s)).AddHours(-hours).ToBinary().ToString();
		foreach (string key in new[] { SaveManager.Tag_MoneyTreeResultStartTime, SaveManager.Tag_MoneyTreeResultEndTime })
			SecurityPrefs.SetString(key, back(SecurityPrefs.GetString(key)));
		foreach (string id in SecurityPrefs.GetString(SaveManager.Tag_MoneyTreeCultureIdList).Split(';'))
		{
			string key = MWWW.APPPACKAGE + "_grow_" + id;
			string[] fruit = SecurityPrefs.GetString(key).Split('@');
			SecurityPrefs.SetString(key, fruit[0] + "@" + back(fruit[1]) + "@" + back(fruit[2]));
		}
		SecurityPrefs.Save();
	}

	// Plants a 100-gold fruit and starts it growing.
	static void Grow()
	{
		int gold = Player.Instance.goldValue_.Value;
		Game.Type("click 000");
		Game.Type("click beginButton_");
		Game.Type("wait 1");
		Assert.Equal(MoneyTree.State_Culture, Player.Instance.moneyTree_.fruitState_.Value);
		Assert.Equal(gold - 100, Player.Instance.goldValue_.Value);
	}

	// After hours the tree is in state; it is harvested.
	static void Harvest(double hours, int state)
	{
		Pass(hours);
		Game.StartPastTutorial();
		MoneyTree tree = Player.Instance.moneyTree_;
		Assert.Equal(state, tree.fruitState_.Value);
		// A ripe fruit is kept only until its end time.
		if (state == MoneyTree.State_GrownUp)
			Assert.InRange(tree.leftTimeToStole_, 1, (tree.resultEndTime_ - DateTime.Now).TotalSeconds);
		UIManager.Instance.MoneyTreePanel.Show();
		Game.Type("click gatherButton_");
		Game.Type("wait 1");
		Assert.Equal(MoneyTree.State_Idle, Player.Instance.moneyTree_.fruitState_.Value);
	}

	// J30: a 50-diamond fruit is refused with 18 diamonds; a 100-gold fruit grows, is ripe an hour
	// later and pays 1-3 times back; the next one, left past its keeping time, is stolen.
	// (Nothing in the game opens the panel: the activity list leaves the money tree out.)
	[Fact]
	public void MoneyTreeGrowsRipensAndIsStolen()
	{
		string data = Game.Run(() =>
		{
			Game.StartPastTutorial();
			UIManager.Instance.MoneyTreePanel.Show();
			Game.Type("click 003");
			Assert.Equal("钻石不足。", Game.Dialog);
			Game.Type("click UI_InfoDialog_OK_Btn");
			Assert.True(Player.Instance.moneyTree_.IsSlotEmpty());
			Grow();
		});
		Game.Run(() =>
		{
			Harvest(1.1, MoneyTree.State_GrownUp);
			Assert.InRange(Player.Instance.goldValue_.Value, 1000, 1200);
			Grow();
		}, data);
		Game.Run(() =>
		{
			Harvest(3.2, MoneyTree.State_Stole);
			Assert.Equal("果实已经被偷走了！", Game.Dialog);
		}, data);
	}

	// Waits out a wish (coin, drops, bubbles) and takes its award; the award is applied.
	static void TakeAward()
	{
		Game.Type("wait 25");
		WishAwardConfig award = WishAwardConfig.serverIdDict_[UIManager.Instance.WishPanel.curWishAwardId_.Value];
		int gold = Player.Instance.goldValue_.Value, diamond = Player.Instance.diamondValue_.Value;
		Game.Type(award.isNothing_ ? "click awardPanel_closeButton_" : "click awardPanel_receiveButton_");
		Assert.Equal(gold + award.awardGold_.Value, Player.Instance.goldValue_.Value);
		Assert.Equal(diamond + award.awardDiamond_.Value, Player.Instance.diamondValue_.Value);
		int image = award.awardImageViewIndex_.Value, video = award.awardVideoViewIndex_.Value;
		if (image + video > 0)
			Assert.True(LockConfig.GetByTypeAndViewIndex(image > 0 ? 2 : 1, image + video).isCompleted_.Value);
	}

	// J27 + J28: the activity list (wish pool and peach tree; the money tree is left out) opens the
	// wish pool; the day's free coin, then a coin for 10 of the 18 diamonds; with 8 left the next is
	// refused.
	[Fact]
	public void WishPoolFreeThenPaidThenRefused()
	{
		Game.Run(() =>
		{
			Game.Start();
			Game.ToMainScreen();
			Game.Type("click activityOpenButton_");
			Assert.Equal(2, UIManager.Instance.ActivityPanel.itemTable_.transform.childCount);
			Assert.Equal("许愿池", UIManager.Instance.ActivityPanel.titleLabel_.text);
			Game.Type("click joinButton_");
			Game.Type("click buttonsGrid_/000");
			TakeAward();
			Assert.Equal(0, Player.Instance.freeCoinCount_.Value);
			int diamond = Player.Instance.diamondValue_.Value;
			Game.Type("click buttonsGrid_/000");
			Assert.Equal("花费 10 钻石许愿？", Game.Dialog);
			Game.Type("click UI_InfoDialog_OK_Btn");
			Game.Type("wait 1");
			Assert.Equal(diamond - 10, Player.Instance.diamondValue_.Value);
			TakeAward();
			// The award may be diamonds: spend down below a paid wish.
			Player.Instance.diamondValue_.Value = 5;
			Game.Type("click buttonsGrid_/000");
			Assert.Equal("钻石不足，是否去充值？", Game.Dialog);
		});
	}

	static int TreeLevel { get { return Player.Instance.currentPeachTreeLevel_.Value; } }

	// J29: three waterings a day for 100 gold each, each moving the tree a level at most; with none
	// left the tree is fertilized for 10 diamonds instead (never down); 8 diamonds are refused. The
	// next day brings three more.
	[Fact]
	public void PeachTreeWateredFertilizedAndRefused()
	{
		string data = Game.Run(() =>
		{
			Game.StartPastTutorial();
			Game.Type("click activityOpenButton_");
			Game.Type("click itemTable_/001");
			Game.Type("click joinButton_");
			for (int i = 0; i < 3; i++)
			{
				int level = TreeLevel;
				Game.Type("click wateringButton");
				Game.Type("click UI_InfoDialog_OK_Btn");
				Game.Type("wait 12");
				Assert.InRange(TreeLevel, level - 1, level + 1);
			}
			Assert.Equal(700, Player.Instance.goldValue_.Value);
			Assert.Equal(0, Player.Instance.peachTreeWateringCount_.Value);
			int before = TreeLevel;
			Game.Type("click wateringButton");
			Assert.Equal("今天的浇水次数已用完，是否施肥？", Game.Dialog);
			Game.Type("click UI_InfoDialog_OK_Btn");
			Game.Type("wait 12");
			Assert.Equal(8, Player.Instance.diamondValue_.Value);
			Assert.InRange(TreeLevel, before, before + 1);
			Game.Type("click manureButton");
			Assert.Equal("钻石不足。", Game.Dialog);

			EngineHost.ApplicationPause(true);
		});
		Game.Run(() =>
		{
			SecurityPrefs.SetString("PeachTreeCurrent_LastTimeGiveWatering", DateTime.Now.AddDays(-1).ToBinary().ToString());
			Game.StartPastTutorial();
			Assert.Equal(3, Player.Instance.peachTreeWateringCount_.Value);
		}, data);
	}
}
