/*
 * One save-slot row shows a snapshot's index, heart level, heart value and save time. A click asks
 * for confirmation through the shared info dialog. After confirmation the row starts the backup
 * load and waits in Update before changing scene.
 */
using UnityEngine;
using System;

public class UI_LoadSaveUIItem : MonoBehaviour {
	
	public UILabel indexLabel_;
	public UILabel heartLevelLabel_;
	public UILabel heartValueLabel_;
	public UILabel saveTimeLabel_;
	
	public BackUpSnapshot snapshot_;
	private bool isLoading_;
	
	public void SetContent(int index, int heartLevel, int heartValue, DateTime saveDateTime)
	{
		// The shown number is one-based, so index 0 displays "1".
		indexLabel_.text = (index + 1).ToString();
		heartLevelLabel_.text = "LV " + heartLevel.ToString();
		heartValueLabel_.text = "( " + heartValue.ToString() + " )";
			
		int year = saveDateTime.Year;
		int month = saveDateTime.Month;
		int day = saveDateTime.Day;
		int hour = saveDateTime.Hour;
		int min = saveDateTime.Minute;
		int second = saveDateTime.Second;
		// Parts are not zero-padded, so 9 h 5 min 7 s shows as "9:5:7"; the date and the time sit
		// on two lines.
		string time = year + "/" + month + "/" + day + "\n" + hour + ":" + min + ":" + second;
		saveTimeLabel_.text = time;
	}
	
	void OnClick()
	{
		LConsole.Log("点击自动备份项目 index : " + snapshot_.index_);
		
		// While any slot is loading, clicks are ignored.
		if(StartGame.Instance.loadSavePanel.isLoadingSave_)
		{
			LConsole.Log("正在加载备份项目中");
			return;
		}
		
		UI_StartGame_InfoDialog infoDialog = StartGame.Instance.infoDialog_;
		infoDialog.textLabel.localizeText = "info_do_you_want_to_load_save";
		infoDialog.OnOkFunc = OnOk;
		infoDialog.OnNoFunc = OnNo;
		infoDialog.Show();
	}
	
	/// <summary>
	/// Player load flags are reset so that config and save are loaded again for the backup, and
	/// returning true lets the dialog hide.
	/// </summary>
	public bool OnOk()
	{
		LConsole.Log("确定加载备份 index ： " + snapshot_.index_);
		StartGame.Instance.loadSavePanel.isLoadingSave_ = true;
		isLoading_ = true;
		AutoBackUpGame.Instance.Load(snapshot_.index_);
		Player.Instance.isStartUp_ = true;
		Player.Instance.hasLoadConfig_ = false;
		Player.Instance.hasLoadSave_ = false;
		return true;
	}
	
	public bool OnNo()
	{
		return true;
	}
	
	void Update()
	{
		if(isLoading_)
		{
			// Once loading, every frame waits until WaitForGoodConfig is zero or below and no
			// forced APK update is pending, then jumps scene.
			if(StartGame.WaitForGoodConfig <= 0)
			{
				if(CheckGameApkUpdate.IsForceUpdateApk_)
				{
					return;
				}
				
				Player.Instance.JumpToScene("MainScene_Dynamic");
			}
		}
	}
}
