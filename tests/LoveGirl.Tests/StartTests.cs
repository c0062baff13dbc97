using UnityEngine;
using Xunit;

public class StartTests
{
	// J01: the start button leads to the main screen.
	[Fact]
	public void StartButtonReachesTheMainScreen()
	{
		Game.Run(() =>
		{
			Game.Start();
			Game.ToMainScreen();
			Assert.NotNull(Game.Find<MainGame>());
			Assert.NotNull(Game.Find<UIManager>());
			Assert.Null(Game.Find<StartGame>());
		});
	}

	// J01: once the server has said no update is needed, a forced update stored by an earlier check
	// no longer blocks an offline start.
	[Fact]
	public void OfflineStartFollowsTheLastOnlineUpdateAnswer()
	{
		string data = Game.Run(() =>
		{
			SecurityPrefs.SetInt("LoveGirlShouldUpdateApk", 1);
			SecurityPrefs.Save();
			Game.Start();
			Game.ToMainScreen();
			Assert.False(CheckGameApkUpdate.IsForceUpdateApk_);
		});
		Game.Run(() =>
		{
			EngineHost.Reachability = NetworkReachability.NotReachable;
			Game.Start();
			Game.ToMainScreen();
			Assert.False(CheckGameApkUpdate.IsForceUpdateApk_);
			Assert.Null(Game.Dialog);
		}, data);
	}
}
