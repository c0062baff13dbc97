using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Dates, the lock gallery and achievements (J12, J13, J15, J16, J39). A new game: Lv1, 600 action, 18 diamonds.
public class GalleryTests
{
	static Player P { get { return Player.Instance; } }

	static void Spin()
	{
		Game.Type("drag UI_LuckyPanel 0 -300");
		Game.Type("wait 11");
	}

	// J12: the current stage opens the wheel; a spin costs 10 action, the first lands on slot 6 (+10
	// heart); too little action offers the shop instead.
	[Fact]
	public void DateSpinsTheLuckyWheel()
	{
		Game.Run(() =>
		{
			Game.Start();
			Game.ToMainScreen();
			Game.Type("click UI_Button_Level");
			Game.Type("click dateItemGrid/2/button");
			Assert.Null(Game.Find<UI_LuckyPanel>());
			Game.Type("click dateItemGrid/1/button");
			Spin();
			Assert.Equal(new[] { 10, 590 }, new[] { P.heartValueEachLevel_.Value, P.actionValue_.Value });
			Spin();
			Assert.Equal(580, P.actionValue_.Value);
			// Slot 6 (+10) fills Lv1's 20 and starts Lv2.
			Assert.True(P.heartLevel_.Value > 1 || P.heartValueEachLevel_.Value > 10);
			int[] heart = { P.heartLevel_.Value, P.heartValueEachLevel_.Value };
			P.actionValue_.Value = 5;
			Spin();
			Assert.Equal(heart, new[] { P.heartLevel_.Value, P.heartValueEachLevel_.Value });
			Assert.Equal(Localization.instance.Get("info_small_game_not_enough_action_num"), Game.Dialog);
		});
	}

	// The wheel turns to the slot whose date event starts: after the first spin (slot 6) a set
	// slot 3 is 7 slots on; a wheel left off a slot centre ends on one. A date list whose rolling
	// is off takes no fast swipe.
	[Fact]
	public void LuckyWheelStopsOnItsSlotAndDisabledListHolds()
	{
		Game.Run(() =>
		{
			Game.Start();
			Game.ToMainScreen();
			Game.Type("click UI_Button_Level");
			UI_Scroll list = UIManager.Instance.DatePanel.scrollPanel.GetComponent<UI_Scroll>();
			list.EnableRoll = false;
			Vector3 at = list.cam_1.transform.localPosition;
			Game.Type("drag UI_Scroll_Date 0 600");
			Game.Type("wait 0.2");
			Assert.Equal(at, list.cam_1.transform.localPosition);
			Game.Type("click dateItemGrid/1/button");
			Transform wheel = Game.Find<UI_LuckyPanel>().rollSprite;
			Spin();
			float first = wheel.localEulerAngles.z;
			Game.Find<UI_LuckyPanel>().SetForceIndex(3);
			Spin();
			Assert.Equal(7, Mathf.RoundToInt((first - wheel.localEulerAngles.z) / 36) % 10);
			wheel.localEulerAngles += new Vector3(0, 0, 5);
			Spin();
			float z = wheel.localEulerAngles.z;
			Assert.Equal(18f, z - Mathf.FloorToInt(z / 36) * 36, 2);
		});
	}

	// J13: after the first recharge and at Lv4 the current stage (date 2) is finished for 48
	// diamonds (60, 20% off) paid to the server, and its levels 4-6 are filled: Lv7.
	[Fact]
	public void QuickFinishDateStage()
	{
		Game.Run(() =>
		{
			Game.StartPastTutorial();
			Game.Type("click UI_Button_AddDiamond");
			Game.Type("click UI_FirstTimeRechargePanel OnRechargeButton");
			Billing.AnswerPaid = true;
			Game.Type("click rechargePanel/grid_/00 OnItemClick");
			Game.Type("wait 3");
			Billing.AnswerPaid = false;
			Game.Type("click UI_InfoDialog_OK_Btn");
			// The heart of many dates: 20 + 30 + 40 reach Lv4.
			P.heartValueEachLevel_.Value = 90;
			Game.Type("wait 2");
			Game.Type("click UI_AwardPanel Hide");
			Assert.Equal(4, P.heartLevel_.Value);
			int diamonds = P.diamondValue_.Value;
			Game.Type("click UI_Button_Level");
			Assert.True(UIManager.Instance.dateItemList_[1].quickFinishButtonObj_.activeSelf);
			Game.Type("click dateItemGrid/2 OnQuickFinishButtonClick");
			Assert.Contains("60", Game.Dialog);
			Game.Type("click UI_InfoDialog_OK_Btn");
			Game.Type("wait 3");
			Assert.Equal(diamonds - 48, P.diamondValue_.Value);
			Assert.Equal(7, P.heartLevel_.Value);
		});
	}

	// J15: a pose shows its picture; a locked video lists its conditions; one condition is bought
	// for 10 diamonds, which opens it; with 8 left the next one offers the recharge.
	[Fact]
	public void UnlockAndViewLockItems()
	{
		Game.Run(() =>
		{
			Game.Start();
			Game.ToMainScreen();
			Game.Type("click UI_Button_Lock");
			Game.Type("click tabGrid/2/grid/000 OnItemClick");
			Assert.True(UIManager.Instance.actionTextureObj.activeSelf);
			Assert.Equal("挥手", UIManager.Instance.lock_ActionDlg.descLabel.text);
			Assert.True(AchievementManager.Instance.lock_ReceiveDict_[301].Value);
			Game.Type("click lock_ActionDlg Hide");
			Game.Type("click tabGrid/0/grid/001 OnItemClick");
			Assert.Contains("\"[7E1818]亲密度达到2级\"", Game.Type("screen"));
			Game.Type("click lockInfoTextItemPrefab(Clone) OnButtonClick");
			Assert.Equal("花费 10 钻石立即解锁？", Game.Dialog);
			Game.Type("click UI_InfoDialog_OK_Btn");
			Assert.True(AchievementManager.Instance.lock_FinishDict_[102].Value);
			Assert.Equal(8, P.diamondValue_.Value);
			Game.Type("click lockDlg Hide");
			Game.Type("click tabGrid/0/grid/002 OnItemClick");
			Game.Type("click lockInfoTextItemPrefab(Clone) OnButtonClick");
			Game.Type("click UI_InfoDialog_OK_Btn");
			Assert.Equal("钻石不足，是否去充值？", Game.Dialog);
			Game.Type("click UI_InfoDialog_OK_Btn");
			Assert.NotNull(Game.Find<UI_FirstTimeRechargePanel>());
			Assert.False(AchievementManager.Instance.lock_FinishDict_[103].Value);
		});
	}

	// A new unlock reaches the lock button's flash: the photo game's first count unlocks a pose,
	// the main screen's badge counts it, and the button opens the pose tab.
	[Fact]
	public void NewUnlockOpensTheLockButtonOnItsTab()
	{
		Game.Run(() =>
		{
			Game.StartPastTutorial();
			Game.Type("click UI_Button_Game");
			Game.Type("click smallGame_1");
			Assert.Equal("2", UIManager.Instance.newLockNumberLabel.text);
			Game.Type("click UI_Button_Lock");
			Game.Type("wait 0.5");
			Assert.Equal("动作", UIManager.Instance.LockPanel.titleLabel.text);
		});
	}

	// J39: an open video plays full screen from a temporary file that is deleted after; an open
	// picture (bought) is shown from its bundle for 5 s.
	[Fact]
	public void ViewVideoAndPicture()
	{
		Game.Run(() =>
		{
			Game.Start();
			Game.ToMainScreen();
			Game.Type("click UI_Button_Lock");
			string log = Game.Log("click tabGrid/0/grid/000 OnItemClick", "wait 6");
			string played = log.Split('\n').First(l => l.StartsWith("play mp4 : ")).Substring(11).Trim();
			Assert.EndsWith(".mp4", played);
			Assert.Contains("Handheld.PlayFullScreenMovie(" + played, log);
			Assert.False(File.Exists(played));
			Game.Type("click tabGrid/1/grid/000 OnItemClick");
			Game.Type("click lockInfoTextItemPrefab(Clone) OnButtonClick");
			Game.Type("click UI_InfoDialog_OK_Btn");
			Game.Type("click lockDlg Hide");
			Game.Type("click tabGrid/1/grid/000 OnItemClick");
			GameObject image = UIManager.Instance.imageTextureObj;
			Assert.True(image.activeSelf);
			Assert.NotNull(image.GetComponent<ImageTextureTmp>().assetBundle_);
			Game.Type("wait 5");
			Assert.False(image.activeSelf);
		});
	}

	// J39: a video played from another's finish callback runs its own finish callback too.
	[Fact]
	public void VideoPlayedOnFinishFinishesToo()
	{
		Game.Run(() =>
		{
			Game.Start();
			Game.ToMainScreen();
			bool second = false;
			UIManager.Instance.PlayMP4("video_01", () => UIManager.Instance.PlayMP4("video_01", () => second = true));
			Game.Type("wait 15");
			Assert.True(second);
		});
	}

	// J16: the daily-login achievement is complete on a new game; claiming it pays once.
	[Fact]
	public void ClaimAchievementOnce()
	{
		Game.Run(() =>
		{
			Game.Start();
			Game.ToMainScreen();
			Game.Type("click UI_Button_Achievement");
			UI_AchievementUIItem item = AchievementConfig.dict_[1001].itemObject_.GetComponent<UI_AchievementUIItem>();
			Assert.True(item.buttonObj.activeSelf);
			Game.Type("click 000001001 OnItemClick");
			Game.Type("wait 1");
			Game.Type("click 000001001 OnItemClick");
			Game.Type("wait 1");
			Assert.Equal(new[] { 1100, 1 }, new[] { P.goldValue_.Value, P.heartValueEachLevel_.Value });
			Assert.True(item.finishObj.activeSelf && !item.buttonObj.activeSelf);
		});
	}
}
