using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The claim-action-points button of the main screen. The claim clock is the saved LastSaveTime:
/// every full 10 minutes since then give 5 action points (GameTimeManager.OnTenMin, up to the 600
/// cap), counted on the server's time, and the clock moves on by the minutes paid.
/// </summary>
public class UI_Button_AddActionValue : MonoBehaviour
{
	public const int MinutesPerGive = 10;

	private bool isRequesting_ = false;

	/// <summary>
	/// First launch: the claim clock starts now. MainGame stores the server's time over it when the
	/// answer comes (OnFirstGetServerTime).
	/// </summary>
	public void SetFirstTime()
	{
		SaveManager.SaveDateTime(DateTime.Now);
	}

	void OnClick()
	{
		StatisticalUtils.OnEvent(LoveGirlEventDefine.click_get_actionpoint);

		if (isRequesting_)
		{
			return;
		}
		isRequesting_ = true;

		int count = Application.internetReachability != NetworkReachability.NotReachable ? 3 : 1;
		ServerTimeReRequestOnError.GetCurrentTime(new ServerTime.ServerTimeResult(OnCurrentTime), count);
	}

	private void OnCurrentTime(object timeObj)
	{
		isRequesting_ = false;

		if (timeObj == null)
		{
			UIManager.Instance.ShowNoNetworkDialog();
			return;
		}

		DateTime currentTime = (DateTime)timeObj;
		DateTime lastTime = SaveManager.ReadDateTime();
		if (lastTime == new DateTime())
		{
			SaveManager.SaveDateTime(currentTime);
			return;
		}

		int num = (int)((currentTime - lastTime).TotalMinutes / MinutesPerGive);
		if (num <= 0)
		{
			float leftSeconds = (float)(lastTime.AddMinutes(MinutesPerGive) - currentTime).TotalSeconds;
			UI_InfoDialogPanel dlg = UIManager.Instance.infoDialogPanel;
			dlg.textLabel.localizeText = "info_action_value_not_ready";
			dlg.textLabel.text = dlg.textLabel.text.Replace("#time#", MoneyTree.GetTimeStrFromSecond(leftSeconds));
			dlg.OnOkFunc = null;
			dlg.OnNoFunc = null;
			dlg.Show();
			return;
		}

		int oldValue = Player.Instance.actionValue_.Value;
		GameTimeManager.OnTenMin(num);
		SaveManager.SaveDateTime(lastTime.AddMinutes(num * MinutesPerGive));

		Hashtable ht = new Hashtable();
		UIUtil.AddToHashTable(ht, (int)BubbleFontType.bft_action, Player.Instance.actionValue_.Value - oldValue);
		UIManager.Instance.PlayBubbleFont(ht);
	}
}
