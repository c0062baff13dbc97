using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class SmallGameTests
{
	// From the small-game panel into the photo game: five taps, then the result after the 13 s
	// round. Returns the score, which the result panel shows.
	static int PlayPhoto()
	{
		Game.Type("click UI_Button_Game");
		Game.Type("click smallGame_1");
		Game.Type("wait 4");
		for (int i = 0; i < 5; i++)
		{
			Game.Type("tap 400 300");
			Game.Type("wait 0.5");
		}
		Game.Type("wait 20");
		int score = Player.Instance.currentSmallGameScore_.Value;
		Assert.True(score > 0);
		Assert.Equal(score.ToString(), Game.Find<Photo_UI>().resultPanel.scoreLabel.text);
		return score;
	}

	// Closes the result: back on the main screen the game's award (its gold and the score's gold)
	// is added.
	static void BackToMain()
	{
		int gold = Player.Instance.goldValue_.Value + 50 + Player.Instance.currentSmallGameGold_.Value;
		Game.Type("click SmallGame_ResultPanel_CloseBtn");
		Game.Type("wait 3");
		Assert.NotNull(Game.Find<MainGame>());
		Assert.Equal(gold, Player.Instance.goldValue_.Value);
	}

	// J31: the photo game and spot-the-difference (all eight found after one miss: 800 points and
	// 10 a second left) from the small-game panel to the result and back; each counter goes up.
	[Fact]
	public void PhotoAndSpotTheDifferenceToResultAndBack()
	{
		Game.Run(() =>
		{
			Game.StartPastTutorial();
			PlayPhoto();
			BackToMain();
			Assert.Equal(1, AchievementManager.Instance.conditionDict_["game_count_paizhao"].Value);

			Game.Type("click UI_Button_Game");
			Game.Type("click smallGame_3");
			Game.Type("wait 5");
			Game.Type("click ZhaoCha_Bg_Btn");
			for (int i = 0; i < 8; i++)
				Game.Type("click rightBtnArr" + i);
			Game.Type("wait 6");
			int score = Player.Instance.currentSmallGameScore_.Value;
			Assert.Equal(0, (score - 800) % 10);
			Assert.InRange(score, 800 + 10 * 50, 800 + 10 * 55);
			Assert.Equal(score.ToString(), ZhaoCha_UI.Instance.resultPanel.scoreLabel.text);
			BackToMain();
			Assert.Equal(1, AchievementManager.Instance.conditionDict_["game_count_zhaocha"].Value);
		});
	}

	// The close dialog holds the photo game: a photo's pending resume waits for the answer, and
	// once the time is up "No" resumes nothing, so the round is scored once.
	[Fact]
	public void PhotoCloseDialogHoldsTheGame()
	{
		Game.Run(() =>
		{
			Game.StartPastTutorial();
			Game.Type("click UI_Button_Game");
			Game.Type("click smallGame_1");
			Game.Type("wait 5");
			Game.Type("tap 400 300");
			Game.Type("click SmallGame_CloseButton");
			Photo_UI ui = Game.Find<Photo_UI>();
			float left = ui.topBar.timeSlider.sliderValue;
			Game.Type("wait 2");
			Assert.Equal(left, ui.topBar.timeSlider.sliderValue);
			Game.Type("click SmallGame_Dialog_No_Btn");
			Game.Type("wait 1");
			Assert.True(ui.topBar.timeSlider.sliderValue < left);
			Game.Type("wait 20");
			Assert.NotEqual("0", ui.resultPanel.scoreLabel.text);
			Assert.Equal("0", ui.resultPanel.historyScoreLabel.text);
			Game.Type("click SmallGame_CloseButton");
			Game.Type("click SmallGame_Dialog_No_Btn");
			Game.Type("wait 2");
			Assert.Equal("0", ui.resultPanel.historyScoreLabel.text);
		});
	}

	// With too little hunger for the game after the low-stat warning, OK on the dialog only
	// closes it: the game does not start.
	[Fact]
	public void NotEnoughHungerBlocksTheSmallGame()
	{
		Game.Run(() =>
		{
			Game.StartPastTutorial();
			Player.Instance.hungeryValue_.Value = 5;
			Game.Type("click UI_Button_Game");
			Game.Type("click smallGame_1");
			Assert.Equal(Localization.instance.Get("info_small_game_not_enough_hunger"), Game.Dialog);
			Game.Type("click UI_InfoDialog_OK_Btn");
			Game.Type("wait 3");
			Assert.NotNull(Game.Find<MainGame>());
			Assert.Null(Game.Find<PhotoMain>());
		});
	}

	// J32: sharing the result signs in first; the next share (after the 4 s lock) hands the
	// screenshot file and the text with the game's link to the phone's share.
	[Fact]
	public void ShareSmallGameResult()
	{
		Game.Run(() =>
		{
			Game.StartPastTutorial();
			PlayPhoto();
			Game.Type("click resultPanel OnShareButton");
			Assert.Contains("net.zalritra.ad.PayUtils.login()", EngineHost.DeviceLog);
			Game.Type("wait 4");
			Game.Type("click resultPanel OnShareButton");
			string share = EngineHost.DeviceLog.FindLast(s => s.StartsWith("net.zalritra.ad.SNSUtils.Share("));
			Assert.Contains("perfectgirlfriend.1.0.apk", share);
			string file = Path.Combine(Application.persistentDataPath, "love_girl_share.png");
			Assert.Contains(file, share);
			Assert.True(File.Exists(file));
		});
	}

	// The server's lists of earlier runs are gone: this run alone submits. Returns their folder.
	static string ClearServerLists()
	{
		string lists = Path.Combine(Application.streamingAssetsPath, "gameserver", "ranking");
		if (Directory.Exists(lists))
			Directory.Delete(lists, true);
		return lists;
	}

	// J23: the first time, the ranking asks for a name; then the heart tab lists the level just
	// reached and the photo tab the photo score just made under that name, in my own row's colour
	// with my rank. Opened again, it asks no more.
	[Fact]
	public void RankingShowsThePhotoScoreJustMade()
	{
		Game.Run(() =>
		{
			ClearServerLists();
			Game.StartPastTutorial();
			Game.Type("click UI_Button_Interactive");
			Game.Type("click giftButton");
			Game.Type("click tabGrid/4/grid/0");
			Game.Type("click tabGrid/4/grid/0");
			Game.Type("wait 3");
			Game.Type("click UI_AwardPanel Hide");
			int score = PlayPhoto();
			BackToMain();
			UI_RankingPanel panel = UIManager.Instance.rankingPanel_;
			Game.Type("click UI_Button_Function");
			Game.Type("click UI_Function_RankPanelButton");
			Assert.True(panel.inputRankingNameDialog_.gameObject.activeSelf);
			Game.Type("type nameInput_ Xiaoming");
			Game.Type("click okButton");
			Game.Type("wait 1");
			Assert.False(panel.inputRankingNameDialog_.gameObject.activeSelf);
			Assert.Contains(panel.grid_.GetComponentsInChildren<RankingUIItem>(), item => item.nameLabel_.text == "Xiaoming" && item.descLabel_.text == "2");
			Game.Type("click toggleBtn_Photo_");
			Game.Type("wait 1");
			Assert.Equal("拍照排行", panel.panelTitleLabel_.text);
			RankingUIItem mine = null;
			foreach (RankingUIItem item in panel.grid_.GetComponentsInChildren<RankingUIItem>())
				if (item.nameLabel_.text == "Xiaoming")
					mine = item;
			Assert.Equal(score.ToString(), mine.descLabel_.text);
			Assert.Equal((Color)new Color32(0, 125, 200, 255), mine.nameLabel_.color);
			Assert.Equal(mine.numLabel_.text, panel.myDescLabel_.text);
			Game.Type("click OnCloseButton");
			Game.Type("click UI_Function_RankPanelButton");
			Assert.False(panel.inputRankingNameDialog_.gameObject.activeSelf);
		});
	}

	// The ranking: each reply reaches only the handler of its own request, once, also when one
	// manager fetches a list, submits and fetches again.
	[Fact]
	public void RankingRepliesReachTheirOwnHandlerOnce()
	{
		Game.Run(() =>
		{
			Game.StartPastTutorial();
			List<string> replies = new List<string>();
			RankingManager m = new RankingManager();
			m.GetServerRankingList(new RankingRequest(UI_RankingPanel.Tag_Photo), r => replies.Add("list"));
			Game.Type("wait 1");
			RankingRequest rr = new RankingRequest(UI_RankingPanel.Tag_Photo);
			rr.RankingInfo = new RankingInfo { Score = 30 };
			m.SubmitRankingInfoToServer(rr, r => replies.Add("submit " + r.Success));
			Game.Type("wait 1");
			m.GetServerRankingList(new RankingRequest(UI_RankingPanel.Tag_Photo), r => replies.Add("list " + r.Success));
			Game.Type("wait 1");
			Assert.Equal(new[] { "list", "submit True", "list True" }, replies);
		});
	}

	// The ranking opened while the server cannot take the scores, then again once it can: the
	// scores go in then. The heart tab lists another player ahead and shows my rank on it, not my
	// rank on the other lists.
	[Fact]
	public void RankingSubmitsAgainAfterAFailureAndShowsTheSelectedTabsRank()
	{
		Game.Run(() =>
		{
			string lists = ClearServerLists();
			File.WriteAllText(lists, string.Empty);
			Game.StartPastTutorial();
			SecurityPrefs.SetString("perfectgirlfriend_ranking_" + UI_RankingPanel.Tag_HeartLevel, "[{\"userName\":\"Lili\",\"score\":9,\"recordtime\":1,\"uid\":\"other\",\"desc\":\"\"}]");
			foreach (string tag in new[] { UI_RankingPanel.Tag_HeartLevel, UI_RankingPanel.Tag_Photo })
			{
				RankingRequest rr = new RankingRequest(tag);
				rr.RankingInfo = new RankingInfo { Score = tag == UI_RankingPanel.Tag_Photo ? 30 : 2 };
				new RankingManager().SubmitRankingInfoToLocal(rr, 2);
			}
			UI_RankingPanel panel = UIManager.Instance.rankingPanel_;
			Game.Type("click UI_Button_Function");
			Game.Type("click UI_Function_RankPanelButton");
			Game.Type("type nameInput_ Xiaoming");
			Game.Type("click okButton");
			Game.Type("wait 1");
			File.Delete(lists);
			Assert.Empty(panel.grid_.GetComponentsInChildren<RankingUIItem>());
			Game.Type("click OnCloseButton");
			Game.Type("click UI_Function_RankPanelButton");
			Game.Type("wait 1");
			Assert.Equal(2, panel.grid_.GetComponentsInChildren<RankingUIItem>().Length);
			Assert.Equal("2", panel.myDescLabel_.text);
			Game.Type("click toggleBtn_Photo_");
			Game.Type("wait 1");
			Assert.Contains(panel.grid_.GetComponentsInChildren<RankingUIItem>(), item => item.nameLabel_.text == "Xiaoming" && item.descLabel_.text == "30");
			Assert.Equal("1", panel.myDescLabel_.text);
		});
	}
}
