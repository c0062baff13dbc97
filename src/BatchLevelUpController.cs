using System.Collections.Generic;

/// <summary>
/// Level-ups of a frame are consumed together in MainGame.LateUpdate: from level 4 on the game
/// activation is run again (until it succeeds), and when the top new level has a level-up award the
/// diamond bonus is asked for (RequestLevelGainBonus) and the award panel opens with all the new
/// levels, also when the request fails.
/// </summary>
public class BatchLevelUpController
{
	private static BatchLevelUpController instance_ = new BatchLevelUpController();

	public static BatchLevelUpController Instance
	{
		get { return instance_; }
	}

	private List<int> levelList_ = new List<int>();

	public void PushLevelUp(int level)
	{
		levelList_.Add(level);
	}

	public void LateUpdate()
	{
		// 离开主场景时缓存的许愿奖励，回到主场景后领取（可能带来升级）
		Player.Instance.ProcessCachedWishAward();

		if (levelList_.Count == 0 || LevelTurnManager.Instance.ignoreConsume_)
		{
			return;
		}

		List<int> targetLevelList = levelList_;
		levelList_ = new List<int>();
		int lastLevel = targetLevelList[targetLevelList.Count - 1];

		Player.Instance.SafeBatchSave();

		// The new heart level goes into the local ranking list, submitted with the ranking panel.
		RankingRequest rr = new RankingRequest(UI_RankingPanel.Tag_HeartLevel);
		rr.RankingInfo = new RankingInfo();
		rr.RankingInfo.UserName = Player.Instance.rankingRoleName_;
		rr.RankingInfo.Score = lastLevel;
		new RankingManager().SubmitRankingInfoToLocal(rr, 2);

		if (lastLevel >= Player.ActiveGameLevel)
		{
			CheckGameActive.Instance.ActiveGame();
		}

		if (lastLevel < LevelUpAwardConfig.MinTargetLevel)
		{
			return;
		}

		RequestLevelGainBonus.Instance.Request(
			new RequestLevelGainBonus.RequestResultDelegate(OnSuccess),
			new RequestLevelGainBonus.RequestResultDelegate(OnError),
			targetLevelList);
	}

	void OnSuccess(int diamond, int extraDiamond, List<int> targetLevelList)
	{
		if (Player.Instance.isInMainScene_)
		{
			UIManager.Instance.AwardPanel.OnSuccess_OpenPanel(diamond, extraDiamond, targetLevelList);
		}
	}

	void OnError(int diamond, int extraDiamond, List<int> targetLevelList)
	{
		if (Player.Instance.isInMainScene_)
		{
			UIManager.Instance.AwardPanel.OnError_OpenPanel(diamond, extraDiamond, targetLevelList);
		}
	}
}
