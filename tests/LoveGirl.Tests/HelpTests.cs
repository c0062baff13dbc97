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

	// A finished event is saved: after a restart it is not shown again, the next one is.
	[Fact]
	public void FinishedEventIsKeptAfterRestart()
	{
		string data = Game.Run(() =>
		{
			Game.Start();
			Game.ToMainScreen();
			WalkEvent1();
		});
		Game.Run(() =>
		{
			Game.Start();
			Game.ToMainScreen();
			Assert.True(HelpManager.Instance.IsEventFinish(1));
			Assert.Equal(2, HelpManager.Instance.CurrentEventId);
		}, data);
	}
}
