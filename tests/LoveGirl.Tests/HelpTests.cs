using UnityEngine;
using Xunit;

public class HelpTests
{
	// Event 1 by its markers: date button, date start, the action line, the wheel, then the lucky
	// panel's close button; the date panel closes itself 5 s later and event 2 follows.
	static void WalkEvent1()
	{
		Game.Type("click finger_date_button");
		Game.Type("click finger_date_start_button");
		Game.Type("click finger_lucky_action");
		Game.Type("drag finger_lucky_roll 0 -300");
		Game.Type("wait 12");
		Game.Type("click UI_LuckyPanel Hide");
		Game.Type("wait 6");
	}

	// J21: a new save shows event 1 on the main screen; its markers walk it; back twice within 0.7 s quits.
	[Fact]
	public void FirstEventIsWalkedByItsMarkers()
	{
		Game.Run(() =>
		{
			Game.Start();
			Game.ToMainScreen();
			Assert.Equal(1, HelpManager.Instance.CurrentEventId);
			Assert.Contains(Localization.instance.Get("help_101"), Game.Type("screen"));
			WalkEvent1();
			Assert.True(HelpManager.Instance.IsEventFinish(1));
			Assert.Equal(2, HelpManager.Instance.CurrentEventId);
			Assert.True(Player.Instance.heartValueEachLevel_.Value > 0);
			Game.Type("back");
			Game.Type("wait 1");
			Game.Type("back");
			Assert.False(EngineHost.QuitRequested);
			Game.Type("back");
			Assert.True(EngineHost.QuitRequested);
		});
	}

	// Events 1 and 2 are walked and saved; after a restart event 3 goes on from the main screen.
	// Its flower lifts the girl to level 2, whose award panel closes the store; the store opened
	// again shows the close marker, and the small game ends the event.
	[Fact]
	public void ThirdEventGoesOnAfterRestartThroughTheLevelUp()
	{
		string data = Game.Run(() =>
		{
			Game.Start();
			Game.ToMainScreen();
			WalkEvent1();
			Game.Type("click finger_lock");
			Game.Type("click tabGrid/0/grid/000 OnItemClick");
			Game.Type("drag LockRollTab -300 0");
			Game.Type("click tabGrid/0/grid/003 OnItemClick");
			Game.Type("wait 1");
			Game.Type("tap 100 100");
			Game.Type("wait 1");
			Game.Type("click finger_lock_close_button");
			Assert.True(HelpManager.Instance.IsEventFinish(2));
		});
		Game.Run(() =>
		{
			Game.Start();
			Game.ToMainScreen();
			Assert.Equal(3, HelpManager.Instance.CurrentEventId);
			Game.Type("click finger_gift_button");
			Game.Type("click tabGrid/4/grid/0");
			Game.Type("wait 3");
			Assert.Equal(2, Player.Instance.heartLevel_.Value);
			Game.Type("click UI_AwardPanel Hide");
			Game.Type("click UI_Button_Interactive");
			Game.Type("click giftButton");
			Game.Type("click finger_store_close_button");
			Game.Type("click finger_small_game_button");
			Game.Type("click smallGame_1");
			Assert.True(HelpManager.Instance.IsEventFinish(3));
		}, data);
	}

	// The skip button records every event finished and hides the panel; after a restart no event
	// runs and the panel is not shown.
	[Fact]
	public void SkipButtonEndsTheTutorial()
	{
		string data = Game.Run(() =>
		{
			Game.Start();
			Game.ToMainScreen();
			Game.Type("click skipButton");
			Assert.True(HelpManager.Instance.IsEventFinish(5));
			Assert.False(UIManager.Instance.HelpPanel.gameObject.activeSelf);
		});
		Game.Run(() =>
		{
			Game.Start();
			Game.ToMainScreen();
			Assert.True(HelpManager.Instance.HasFinishEvent);
			Assert.DoesNotContain("HelpPanel", Game.Type("screen"));
		}, data);
	}
}
