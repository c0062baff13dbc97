using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class InteractTests
{

	static string Clip()
	{
		return UIManager.Instance.moviePlayer.mobileMovieTexture.Path;
	}

	// J09: feed for gold, buy a paid good through paygoods.jsp, then a diamond shortage offers recharge.
	[Fact]
	public void FeedBuyAndShortage()
	{
		Game.Run(() =>
		{
			Game.StartPastTutorial();
			Player p = Player.Instance;
			int gold = p.goldValue_.Value, hunger = p.hungeryValue_.Value;
			Game.Type("click UI_Button_Interactive");
			Game.Type("click feedButton");
			Game.Type("click tabGrid/0/grid/0");
			Assert.Equal(gold - 20, p.goldValue_.Value);
			Assert.Equal(System.Math.Min(100, hunger + 20), p.hungeryValue_.Value);
			Assert.Equal(2, p.heartValueEachLevel_.Value);
			Game.Type("click UI_Button_Shop");
			Game.Type("click tabGrid/5/grid/2");
			Game.Type("wait 2");
			Assert.Equal(gold - 20 + 500, p.goldValue_.Value);
			Assert.Equal(8, p.diamondValue_.Value);
			Game.Type("click tabGrid/5/grid/0");
			Assert.Equal(Localization.instance.Get("info_quick_remove_lock_not_enough_diamond"), Game.Dialog);
			Assert.Equal(8, p.diamondValue_.Value);
		});
	}

	// With vertical drag allowed on the interactive pages, a fast vertical swipe during a roll
	// from the first page back to the last adds no fling, which would ask for a page past the ends.
	[Fact]
	public void SwipeDuringPageRollIsIgnored()
	{
		Game.Run(() =>
		{
			Game.StartPastTutorial();
			Game.Type("click UI_Button_Interactive");
			Game.Type("click feedButton");
			UIManager.Instance.rollTab_interactive_.allowUpAndDownDrag_ = true;
			Assert.DoesNotContain("Exception: ", Game.Log("drag InteractiveRollTab 300 0", "drag InteractiveRollTab 0 -600", "wait 1"));
		});
	}

	// J10: head, leg, swipe, pinch and shake each play their clip of the current outfit.
	[Fact]
	public void TouchesPlayTheirClips()
	{
		Game.Run(() =>
		{
			Game.StartPastTutorial();
			string[,] cases = { { "tap 320 700", "head_1" }, { "tap 320 200", "leg_1" }, { "tap 600 300", "empty_1" },
				{ "drag girl 0 300", "scroll_up" }, { "pinch out", "zoom_out" }, { "shake", "roll_1" } };
			for (int i = 0; i < cases.GetLength(0); i++)
			{
				Game.Type("wait 2");
				Game.Type(cases[i, 0]);
				Game.Type("wait 0.2");
				Assert.EndsWith("Ogg_Touch/clothing_1/" + cases[i, 1] + ".ogg", Clip());
			}
			Assert.True(TouchScreenEventManager.Instance.touchMp3AssetBundleCache_.ContainsKey("TouchScreenMP3/head_1.bundle"));
		});
	}

	// J11: a girl topic answered yes, then a man topic; each costs 5 action and gives heart.
	[Fact]
	public void TalkGirlThenManActive()
	{
		Game.Run(() =>
		{
			Game.StartPastTutorial();
			Player p = Player.Instance;
			Game.Type("click UI_Button_Interactive");
			Game.Type("click talkButton");
			Game.Type("click rootForBounds/1 OnItemClick");
			Assert.Equal(Localization.instance.Get(UIManager.Instance.talkGirlActivePanel.cf.body_), UIManager.Instance.talkGirlActivePanel.bodyLabel.text);
			Game.Type("click talkGirlActivePanel OnOk");
			Assert.EndsWith("Ogg_Talk/clothing_1/3.ogg", Clip());
			Game.Type("wait 3");
			Assert.Equal(595, p.actionValue_.Value);
			Assert.Equal(3, p.heartValueEachLevel_.Value);
			Game.Type("click rootForBounds/2 OnItemClick");
			int heart = UIManager.Instance.talkManActivePanel.cf.awardHeart_;
			Game.Type("wait 8");
			Assert.Equal(590, p.actionValue_.Value);
			Assert.Equal(3 + heart, p.heartValueEachLevel_.Value);
			Assert.Equal(2, AchievementManager.Instance.conditionDict_["talk"].Value);
			Game.Type("click UI_Talk_CloseBtn");
			Assert.Contains("net.zalritra.statis.StatisticalUtils.onEventDuration( go_chat_time", string.Join("\n", EngineHost.DeviceLog));
		});
	}

	// A girl topic answered yes adds its mood; a man topic under a peach tree buff keeps the heart fraction.
	[Fact]
	public void TalkAwardsMoodAndKeepsHeartFraction()
	{
		Game.Run(() =>
		{
			Game.StartPastTutorial();
			Player p = Player.Instance;
			p.currentPeachTreeLevel_.Value = 1;
			int mood = p.moodValue_.Value;
			Game.Type("click UI_Button_Interactive");
			Game.Type("click talkButton");
			Game.Type("click rootForBounds/1 OnItemClick");
			mood += p.GetValueAfterBuff(UIManager.Instance.talkGirlActivePanel.cf.yes_mood_);
			Game.Type("click talkGirlActivePanel OnOk");
			Game.Type("wait 3");
			Assert.Equal(mood, p.moodValue_.Value);
			float extra = p.heartValueEachLevel_Extra_.Value;
			Game.Type("click rootForBounds/2 OnItemClick");
			float heart = p.GetValueAfterBuff(UIManager.Instance.talkManActivePanel.cf.awardHeart_) * p.GetHeartBuffFromPeachTree();
			Game.Type("wait 8");
			extra += heart - Mathf.FloorToInt(heart);
			Assert.Equal(extra - Mathf.FloorToInt(extra), p.heartValueEachLevel_Extra_.Value, 3);
		});
	}

	// A tap on the lower screen while the man topic's answer plays, or after the talk was closed, replays no
	// answer; a shake while talking (input locked) sends no roll.
	[Fact]
	public void TalkTapsAndShakesOutOfTurn()
	{
		Game.Run(() =>
		{
			Game.StartPastTutorial();
			Game.Type("click UI_Button_Interactive");
			Game.Type("click talkButton");
			Game.Type("shake");
			Assert.False(TouchScreenEventManager.Instance.touchMp3AssetBundleCache_.ContainsKey("TouchScreenMP3/roll_1.bundle"));
			Assert.Single(Regex.Matches(Game.Log("click rootForBounds/2 OnItemClick", "wait 5.3", "tap 320 100", "wait 1"), "ans : "));
			Assert.DoesNotContain("ans : ", Game.Log("click rootForBounds/2 OnItemClick", "wait 1", "click UI_Talk_CloseBtn", "tap 320 100", "wait 1"));
		});
	}

	// J14: a paid outfit beyond the balance offers recharge; a local one is bought, worn and kept.
	[Fact]
	public void BuyAndChangeClothes()
	{
		string data = Game.Run(() =>
		{
			Game.StartPastTutorial();
			Game.Type("click UI_Button_ChangeCloth");
			Game.Type("click ClothingChangeRollTab/tabGrid/2 OnChangeButtonClick");
			Game.Type("wait 1");
			Assert.Equal(Localization.instance.Get("info_quick_remove_lock_not_enough_diamond"), Game.Dialog);
			Assert.False(Player.Instance.clothingBuyMap_[3].Value);
			Game.Type("click ClothingChangeRollTab/tabGrid/1 OnChangeButtonClick");
			Game.Type("wait 5");
			Assert.Equal(2, Player.Instance.clothingConfig_.id_.Value);
			Assert.Equal(8, Player.Instance.diamondValue_.Value);
			Assert.EndsWith("Ogg_Touch/clothing_2/standby.ogg", Clip());
		});
		Game.Run(() =>
		{
			Game.Start();
			Game.ToMainScreen();
			Assert.True(Player.Instance.clothingBuyMap_[2].Value);
			Assert.Equal(2, Player.Instance.clothingConfig_.id_.Value);
		}, data);
	}

	// Shortages: too little gold for an item, or action for a talk; OK leads to the store page.
	[Fact]
	public void ShortagesLeadToTheStore()
	{
		Game.Run(() =>
		{
			Game.StartPastTutorial();
			Player.Instance.goldValue_.Value = 10;
			Game.Type("click UI_Button_Interactive");
			Game.Type("click feedButton");
			Game.Type("click tabGrid/0/grid/0");
			Assert.Equal(Localization.instance.Get("info_not_enough_gold"), Game.Dialog);
			Game.Type("click UI_InfoDialog_OK_Btn");
			Assert.Equal(Localization.instance.Get("hd_store"), UIManager.Instance.RollPanel_Interactive.title.text);
			Assert.Equal(10, Player.Instance.goldValue_.Value);
			Game.Type("back");
			Player.Instance.actionValue_.Value = 3;
			Game.Type("click UI_Button_Interactive");
			Game.Type("click talkButton");
			Game.Type("click rootForBounds/1 OnItemClick");
			Assert.Equal(Localization.instance.Get("info_small_game_not_enough_action_num"), Game.Dialog);
			Game.Type("click UI_InfoDialog_OK_Btn");
			Assert.False(UIManager.Instance.talkScrollTab.gameObject.activeInHierarchy);
			Assert.Equal(Localization.instance.Get("hd_store"), UIManager.Instance.RollPanel_Interactive.title.text);
		});
	}

	// The tutorial's feed step (event 4) passes through the state panel's feed button and takes only item 1.
	[Fact]
	public void TutorialFeedStepTakesOnlyItsItem()
	{
		Game.Run(() =>
		{
			Game.Start();
			for (int e = 1; e <= 3; e++)
				HelpManager.Instance.eventFinishDict_[e] = true;
			Game.ToMainScreen();
			HelpManager.Instance.ShowEvent_4();
			Game.Type("click finger_head");
			Game.Type("tap 10 10");
			Game.Type("click stateFeedButton");
			Game.Type("click tabGrid/0/grid/1");
			Assert.Equal(18, Player.Instance.diamondValue_.Value);
			Game.Type("click tabGrid/0/grid/0");
			Assert.Equal(980, Player.Instance.goldValue_.Value);
			Game.Type("click UI_InteractiveRollPanel/finger_store_close_button");
			Assert.True(HelpManager.Instance.IsEventFinish(4));
		});
	}
}
