using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class PlayerTests
{

	static string Label(string name)
	{
		return GameObject.Find(name).GetComponent<UILabel>().text;
	}

	// J08: a refill costs diamonds; after home and a new start both stay (the server's balance too).
	[Fact]
	public void RefillSurvivesHomeAndRestart()
	{
		string data = Game.Run(() =>
		{
			Game.StartPastTutorial();
			Game.Type("click UI_Button_Head");
			Game.Type("click UI_State_AddMood_Btn");
			Game.Type("click UI_InfoDialog_OK_Btn");
			Assert.Equal("100/100", Label("moodLabel"));
			Assert.Equal("13", Label("diamondLabel"));
			Game.Type("click UI_FunctionPanel_HomeButton");
			Game.Type("wait 1");
			Assert.NotNull(Game.Find<StartGame>());
		});
		Game.Run(() =>
		{
			Game.Start();
			Game.ToMainScreen();
			Assert.Equal(100, Player.Instance.moodValue_.Value);
			Assert.Equal("13", Label("diamondLabel"));
		}, data);
	}

	// J33: the save written on pause is read on the next start (game time counted too).
	[Fact]
	public void PauseSavesAndStartLoads()
	{
		string data = Game.Run(() =>
		{
			Game.StartPastTutorial();
			Game.Type("click UI_Button_Level");
			Game.Type("click dateItemGrid/1/button");
			Game.Type("drag rollSprite 0 -300");
			Game.Type("wait 10");
			Assert.Equal("10/20", Label("heartLabel"));
			EngineHost.ApplicationPause(true);
		});
		Game.Run(() =>
		{
			Game.Start();
			Game.ToMainScreen();
			Assert.Equal("10/20", Label("heartLabel"));
			Assert.Equal("590/600", Label("actionLabel"));
			Assert.True(GameTimeManager.Instance.time_.Value > 10);
		}, data);
	}

	// A save from another device is refused: the new game runs without exceptions.
	[Fact]
	public void SaveFromAnotherDeviceGivesANewGame()
	{
		string data = Game.Run(() =>
		{
			Game.StartPastTutorial();
			EngineHost.ApplicationPause(true);
		});
		File.WriteAllText(Path.Combine(data, "device_id.txt"), "another-device");
		Game.Run(() =>
		{
			TextWriter err = Console.Error;
			StringWriter log = new StringWriter();
			Console.SetError(log);
			try
			{
				Game.Start();
				Game.ToMainScreen();
				Game.Type("wait 4");
			}
			finally
			{
				Console.SetError(err);
			}
			Assert.DoesNotContain("Exception: ", log.ToString());
			Assert.Equal(1, HelpManager.Instance.CurrentEventId);
		}, data);
	}

	// J19: the music slider sets the music volume, the toggle mutes; the volume is kept.
	[Fact]
	public void VolumeIsSetAndKept()
	{
		string data = Game.Run(() =>
		{
			Game.StartPastTutorial();
			Game.Type("click UI_AudioVolume_Button");
			Game.Type("drag musicSlider -75 0");
			Game.Type("click UI_ToggleButton");
			Assert.Equal(0.25f, UIManager.Instance.loopAudio.volume, 3);
			Assert.False(Player.Instance.isVolumeOn);
		});
		Game.Run(() =>
		{
			Game.Start();
			Game.ToMainScreen();
			Assert.Equal(0.25f, UIManager.Instance.loopAudio.volume, 3);
		}, data);
	}

	// J22 + J35: reaching level 4 activates the game (virtual server: success) and opens the award
	// panel with the gold of levels 2-4 and the server's 5 diamonds.
	[Fact]
	public void LevelUpActivatesAndAwards()
	{
		Game.Run(() =>
		{
			Game.StartPastTutorial();
			Player.Instance.heartValueEachLevel_.Value += 90;
			Game.Type("wait 1");
			Assert.Equal(1, SecurityPrefs.GetInt("LevelUpHasActiveGAme", 0));
			Assert.True(UIManager.Instance.activeGameSuccessTextObj_.activeSelf);
			Assert.Equal("Lv4", Label("heartLevelLabel"));
			Game.Type("click OnGetAwardButton");
			Game.Type("click UI_InfoDialog_No_Btn");
			Assert.Null(Game.Find<UI_AwardPanel>());
			Assert.Equal("1450", Label("goldLabel"));
			Assert.Equal("23", Label("diamondLabel"));
		});
	}

	// J22: a bonus request started from the last one's answer reports its own levels.
	[Fact]
	public void LevelBonusRequestedFromTheLastAnswer()
	{
		Game.Run(() =>
		{
			Game.StartPastTutorial();
			List<int> levels = null;
			RequestLevelGainBonus.RequestResultDelegate second = (d, e, l) => levels = l;
			RequestLevelGainBonus.Instance.Request((d, e, l) => RequestLevelGainBonus.Instance.Request(second, second, new List<int> { 3 }), null, new List<int> { 2 });
			Game.Type("wait 1");
			Assert.Equal(new[] { 3 }, levels);
		});
	}

	// J35 offline: no activation; "No" keeps playing with the heart points frozen.
	[Fact]
	public void OfflineActivationFreezesHeart()
	{
		Game.Run(() =>
		{
			Game.StartPastTutorial();
			EngineHost.Reachability = NetworkReachability.NotReachable;
			Player.Instance.heartValueEachLevel_.Value += 90;
			Game.Type("wait 1");
			Assert.Equal(Localization.instance.Get("info_level_up_need_to_active_game"), Label("textLabel"));
			Game.Type("click UI_InfoDialog_No_Btn");
			Player.Instance.heartValueEachLevel_.Value += 5;
			Assert.Equal("0/60", Label("heartLabel"));
			Assert.Equal(0, SecurityPrefs.GetInt("LevelUpHasActiveGAme", 0));
		});
	}

	// J34: the first start counts a login and starts the claim clock; 25 minutes later 2 claims (10 AP).
	[Fact]
	public void LoginAndActionPointClaim()
	{
		Game.Run(() =>
		{
			Game.StartPastTutorial();
			Assert.Equal(1, AchievementManager.Instance.GetConditionValue("login_count"));
			Assert.True((DateTime.Now - SaveManager.ReadDateTime()).TotalMinutes < 1);
			Player.Instance.actionValue_.Value = 100;
			DateTime last = DateTime.Now.AddMinutes(-25);
			SaveManager.SaveDateTime(last);
			Game.Type("click addActionValueButton_");
			Game.Type("wait 1");
			Assert.Equal("110/600", Label("actionLabel"));
			Assert.Equal(last.AddMinutes(20).ToString(), SaveManager.ReadDateTime().ToString());
		});
	}

	// J36: the virtual server asks for no update, so the start button leads on again after home.
	[Fact]
	public void NoForcedUpdate()
	{
		Game.Run(() =>
		{
			Game.StartPastTutorial();
			Assert.False(CheckGameApkUpdate.IsForceUpdateApk_);
			Game.Type("click UI_FunctionPanel_HomeButton");
			Game.ToMainScreen();
			Assert.NotNull(Game.Find<MainGame>());
		});
	}

	// The OBB check of a new start (the last one's object gone).
	static void Next()
	{
		UnityEngine.Object.Destroy(Game.Find<ObbValidate>().gameObject);
		EngineHost.Frame();
		EngineHost.DeviceLog.Clear();
		Game.Type("click ObbValidate");
	}

	// J37: no expansion folder: alert then quit; no main OBB: asked, OK fetches; main OBB (the patch
	// is optional): nothing asked.
	[Fact]
	public void ObbCheck()
	{
		Game.Run(() =>
		{
			Game.Start();
			Game.Type("click ObbValidate");
			Assert.Contains("net.zalritra.ad.ADUtils.AlertDialogOK(温馨提示, 当前外部存储设备(SDCard)是不可用, ObbValidate, Quit)", EngineHost.DeviceLog);
			Game.Type("answer OK");
			Assert.True(EngineHost.QuitRequested);

			string obb = Path.Combine(Application.persistentDataPath, "obb");
			Directory.CreateDirectory(obb);
			Next();
			Assert.EndsWith("ObbValidate, ToFetchObb)", EngineHost.DeviceLog[0]);
			Game.Type("answer OK");
			Assert.Contains("GooglePlayDownloader.FetchOBB()", EngineHost.DeviceLog);

			File.WriteAllText(Path.Combine(obb, "main.1.perfectgirlfriend.obb"), "");
			Next();
			Assert.Empty(EngineHost.DeviceLog);
		});
	}

	// J38: a button's analytics event reaches the device's statistics class.
	[Fact]
	public void AnalyticsReachTheDevice()
	{
		Game.Run(() =>
		{
			Game.Start();
			Game.ToMainScreen();
			Game.Type("click UI_AudioVolume_Button");
			Assert.Contains("net.zalritra.statis.StatisticalUtils.onEvent(function, function_settings)", EngineHost.DeviceLog);
			// labels with their values go as one list: label;value;label;value
			Dictionary<string, string> labels = new Dictionary<string, string> { { "a", "1" }, { "b", "2" } };
			StatisticalUtils.OnEvent("e", labels);
			StatisticalUtils.OnEventDuration("e", labels, 5);
			Assert.Contains("net.zalritra.statis.StatisticalUtils.onEventHashMap(e, a;1;b;2)", EngineHost.DeviceLog);
			Assert.Contains("net.zalritra.statis.StatisticalUtils.onEventDurationHashMap(e, a;1;b;2, 5)", EngineHost.DeviceLog);
		});
	}
}
