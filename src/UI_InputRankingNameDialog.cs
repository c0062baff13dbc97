using UnityEngine;

/// <summary>
/// 排行榜首次输入名字
/// UI_RankingPanel shows it while Player.rankingRoleName_ is empty. OK keeps the name (saved with
/// the game) and opens the ranking again, which now submits the scores under that name.
/// </summary>
public class UI_InputRankingNameDialog : UI_PanelBase
{
	public UIInput nameInput_;

	public override void Show ()
	{
		nameInput_.text = string.Empty;
		base.Show ();
	}

	/// <summary>
	/// The OK button. An empty name keeps the dialog open.
	/// </summary>
	void OnOk ()
	{
		string name = nameInput_.text.Trim ();
		if (name == string.Empty)
		{
			return;
		}

		Player.Instance.rankingRoleName_ = name;
		Player.Instance.SafeBatchSave ();
		Hide ();

		UIManager.Instance.rankingPanel_.Show ();
	}
}
