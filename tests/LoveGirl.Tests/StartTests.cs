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
}
