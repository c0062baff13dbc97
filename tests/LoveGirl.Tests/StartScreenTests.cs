using System.IO;
using UnityEngine;
using Xunit;

// The start screen's jobs (J02-J06) and the main screen's menu, home and back key (J07, J17, J18, J20).
public class StartScreenTests
{
	static string textOf(string line)
	{
		string screen = Game.Type("screen");
		int i = screen.IndexOf(line + " \"");
		return i < 0 ? null : screen.Substring(i + line.Length + 2).Split('"')[0];
	}

	// J02: a later save is replaced by the backup taken when the main screen opened.
	[Fact]
	public void RestoringABackupBringsItsSaveBack()
	{
		string data = Game.Run(() =>
		{
			Game.Start();
			Game.ToMainScreen();
			Player.Instance.goldValue_.Value = 7;
			SaveManager.Instance.Save();
		});
		Game.Run(() =>
		{
			Game.Start();
			Game.Type("click UI_LoadSaveButton");
			Assert.Equal("LV 1", textOf("itemTable_/00/heartLevelLabel_"));
			Game.Type("click 00");
			Assert.Equal("是否读取这个存档？", textOf("infoDialog_/textLabel"));
			Game.Type("click infoDialog_ OnOk");
			Game.Type("wait 3");
			Assert.NotNull(Game.Find<MainGame>());
			Assert.Equal(1000, Player.Instance.goldValue_.Value);
		}, data);
	}

	// J03 and J04: the player ID (kept with the save) and the official website dialog.
	[Fact]
	public void PlayerIdAndWebsiteDialogs()
	{
		string data = Game.Run(() =>
		{
			Game.Start();
			Game.Type("click UI_StartGame_SelectCharacter");
			string id = textOf("weiXinJiaoYouPanel_/textLabel_");
			System.Environment.SetEnvironmentVariable("I2_PLAYER_ID", id);
			Assert.Equal("你的玩家ID：" + BuyGoodsRecord.GetMD5Hash(SystemInfo.deviceUniqueIdentifier), id);
			Game.Type("click weiXinJiaoYouPanel_ OnOk");
			Game.Type("click UI_MoreGameButton");
			Assert.Equal("是否前往官方网站？", textOf("infoDialog_/textLabel"));
			Game.Type("click infoDialog_ OnOk");
			Assert.Null(Game.Find<UI_StartGame_InfoDialog>());
		});
		Game.Run(() =>
		{
			Game.Start();
			Game.Type("click UI_StartGame_SelectCharacter");
			Assert.Equal(System.Environment.GetEnvironmentVariable("I2_PLAYER_ID"), textOf("weiXinJiaoYouPanel_/textLabel_"));
		}, data);
	}

	// J05: the download panel lists the packs not shipped; download-all fetches and unpacks them.
	[Fact]
	public void DownLoadAllUnpacksThePacks()
	{
		Game.Run(() =>
		{
			Game.Start();
			Game.Type("click UI_StartGameDownLoadButton OnDownLoadStatusButtonClick");
			Assert.Equal("扩展资源包", textOf("001/titleLabel_"));
			Assert.Equal("未下载", textOf("001/stateLabel_"));
			Game.Type("click downLoadPanel_ OnDownLoadAllButton");
			Game.Type("wait 1");
			Assert.Equal("已下载", textOf("001/stateLabel_"));
			Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "pak_more", "MP4", "video_02.mp4")));
		});
	}

	// J05: a video whose pack is not here asks for its slice: cancelled, failed (the zip cannot be
	// written), then fetched and unpacked.
	[Fact]
	public void AVideoDownloadsItsSliceOnDemand()
	{
		Game.Run(() =>
		{
			Game.Start();
			Game.ToMainScreen();
			UI_DownLoadSlicePanel panel = UIManager.Instance.downLoadSliceModalPanel_;
			PakResConfig slice = PakManager.Instance.GetPakResConfigByName("slice_gallery");
			Assert.False(panel.gameObject.activeSelf);

			UIManager.Instance.PlayMP4("video_02", null);
			Assert.Equal("需要下载资源包：视频与插画资源", panel.bodyLabel_.text);
			panel.gameObject.SendMessage("OnCloseButtonClick");
			Game.Type("click UI_InfoDialog_OK_Btn");
			Assert.False(panel.gameObject.activeSelf);
			Assert.Equal(3, slice.GetState());

			Directory.CreateDirectory(slice.ZipPath);
			UIManager.Instance.PlayMP4("video_02", null);
			Game.Type("wait 1");
			Assert.NotNull(Game.Find<UI_DownLoadSliceErrorPanel>());
			Game.Type("click downLoadSliceErrorPanel_ OnOkButtonClick");
			Directory.Delete(slice.ZipPath);

			UIManager.Instance.PlayMP4("video_02", null);
			Game.Type("wait 1");
			Assert.Null(Game.Find<UI_DownLoadSlicePanel>());
			Assert.True(slice.GetCanAccess());
		});
	}

	// J06: the first share signs in; a share after that goes to the phone, whose answer frees the button.
	[Fact]
	public void ShareSignsInThenShares()
	{
		Game.Run(() =>
		{
			Game.Start();
			Game.Type("click UI_ShareButton");
			Assert.Contains("net.zalritra.ad.PayUtils.login()", EngineHost.DeviceLog);
			Game.Type("wait 3");
			Game.Type("click UI_ShareButton");
			Game.Type("click UI_ShareButton");
			Assert.Equal(2, EngineHost.DeviceLog.FindAll(s => s.StartsWith("net.zalritra.ad.SNSUtils.Share(shareObject")).Count);
		});
	}

	// J07 (with J17, J18): during the tutorial two back presses quit; after it, back closes the
	// profile, then opens the function menu, then goes home.
	[Fact]
	public void BackKeyWalksThePanelStackHome()
	{
		Game.Run(() =>
		{
			Game.Start();
			Game.ToMainScreen();
			Game.Type("back");
			Game.Type("back");
			Assert.True(EngineHost.QuitRequested);
		});
		string data = Game.Run(() =>
		{
			Game.Start();
			Game.ToMainScreen();
			foreach (int id in new[] { 1, 2, 3, 4, 5, 7, 8, 9, 10, 11, 44, 45 })
				HelpManager.Instance.eventFinishDict_[id] = true;
			SaveManager.Instance.Save();
		});
		Game.Run(() =>
		{
			Game.Start();
			Game.ToMainScreen();
			Game.Type("click UI_Button_Function");
			Assert.DoesNotContain(Game.Find<UI_FunctionPanel>().gameObject, UI_PanelBase._panelStack_);
			Game.Type("click UI_ProfilePanel_Button");
			Assert.Null(Game.Find<UI_FunctionPanel>());
			Assert.NotNull(Game.Find<UI_ProfilePanel>());
			Game.Type("back");
			Assert.False(DynamicUIManager.Instance.IsPrefabLoaded("UI_ProfilePanel"));
			Game.Type("back");
			Assert.NotNull(Game.Find<UI_FunctionPanel>());
			Game.Type("back");
			Game.Type("wait 3");
			Assert.NotNull(Game.Find<StartGame>());
			Assert.Null(Game.Find<UI_HelpPanel>());
		}, data);
	}

	// J17 and J20: the menu's download and feedback buttons close it and open their target.
	[Fact]
	public void FunctionMenuLeadsToDownloadAndFeedback()
	{
		Game.Run(() =>
		{
			Game.Start();
			Game.ToMainScreen();
			Game.Type("click UI_Button_Function");
			Game.Type("click UI_Function_DownLoadButton");
			Assert.Null(Game.Find<UI_FunctionPanel>());
			Assert.NotNull(Game.Find<UI_DownLoadPanel>());
			Game.Type("click downLoadPanel_ OnCloseButton");
			Game.Type("click UI_Button_Function");
			Game.Type("click UI_Function_Feedback");
			Assert.Null(Game.Find<UI_FunctionPanel>());
			Assert.Contains("net.zalritra.ad.ADUtils.Feedback()", EngineHost.DeviceLog);
		});
	}
}
