using UnityEngine;

/// <summary>
/// 首充: the offer shown instead of the recharge list until the first recharge is done (the extra
/// level-up rewards and the locks that ask for it). Its button leads to the recharge list.
/// </summary>
public class UI_FirstTimeRechargePanel : UI_PanelBase
{
	void OnRechargeButton()
	{
		Hide();
		UIManager.Instance.rechargePanel.Show();
	}

	void OnCloseButton()
	{
		Hide();
	}

	/// <summary>
	/// The first recharge is done: the rewards of every level reached so far, now with their extras
	/// (UI_AwardPanel.GiveAllAward gives each one once).
	/// </summary>
	public static void GiveAward()
	{
		UI_AwardPanel.GiveAllAward(Player.Instance.heartLevel_.Value);
	}

	/// <summary>
	/// The first recharge is done: the locks that ask for it check their conditions again.
	/// </summary>
	public static void UnlockLock()
	{
		AchievementManager.Instance.On_FirstTimeRecharge_Change_Lock(true);
	}
}
