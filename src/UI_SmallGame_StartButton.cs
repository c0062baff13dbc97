/*
 * Starts the small game of its slot after checking the player's stats. OnClick first runs a
 * low-stat warning check; a warning lowers the reward ratio, and OK then continues the start. Hard
 * checks on hunger, mood, health and action follow, and any failure among them stops the start. If
 * any check fails an info dialog is shown; otherwise StartSmallGame counts an achievement, and a
 * coroutine loads the game's scene after one second. The showDlg field carries CheckLower's result
 * back to OnClick.
 */
using UnityEngine;
using System.Collections;

public class UI_SmallGame_StartButton : MonoBehaviour
{
	public UI_SmallGameUIItem smallGameUIItem;
	
	private bool showDlg;
	
	private void OnClick()
	{
		// Advances the tutorial once when its small-game-start step is active, before any check
		// runs.
		if(HelpManager.Instance.is_finger_small_game_start_1_)
		{
			HelpManager.Instance.is_finger_small_game_start_1_ = false;
			HelpManager.Instance.NextContent();
		}
	
		int idTemp = smallGameUIItem.smallGameId_;
		
		// Id 0 marks an empty slot, so the click does nothing.
		if(idTemp != 0)
		{
			Player.Instance.currentSmallGameId_.Value = idTemp;
			LConsole.Log("开始小游戏, id : " + Player.Instance.currentSmallGameId_.Value);
			SmallGameConfig sgc = SmallGameConfig.dict_[idTemp];
			
			showDlg = false;
			
			// 弹 dlg
			string strLowerThan = string.Empty;
			
			int lowerThanValue_1 = Player.Instance.smallGamePropertyLowerThan_Value_1.Value;
			int lowerThanValue_2 = Player.Instance.smallGamePropertyLowerThan_Value_2.Value;
				
			float lowerThanRatio_1 = Player.Instance.smallGamePropertyLowerThan_Ratio_1.Value;
			float lowerThanRatio_2 = Player.Instance.smallGamePropertyLowerThan_Ratio_2.Value;

			// Reset before the checks, so a reduced ratio from an earlier start does not carry
			// over.
			Player.Instance.currentSmallGameAwardRatio_.Value = 1.0f;
			
			// The second threshold pair is checked first, and the first pair is tried only when no
			// stat is below the second value. Example: value_2 20, ratio_2 0.5 and hunger 15 set
			// the award ratio to 0.5 and keep the warning text.
			strLowerThan = CheckLower(lowerThanValue_2, lowerThanRatio_2);
			if(showDlg)
			{
				Player.Instance.currentSmallGameAwardRatio_.Value = lowerThanRatio_2;
			}

			if(!showDlg)
			{	
				strLowerThan = CheckLower(lowerThanValue_1, lowerThanRatio_1);
				if(showDlg)
				{
					Player.Instance.currentSmallGameAwardRatio_.Value = lowerThanRatio_1;			
				}
			}	
			
			// The hard checks run after the warning and overwrite its text and OK handler. Each
			// compares a stat with the size of a negative award, so a game costing 10 hunger needs
			// at least 10.
			if(sgc.awardHunger_ < 0)
			{
				if(Player.Instance.hungeryValue_.Value < Mathf.Abs(sgc.awardHunger_))
				{
					showDlg = true;
					strLowerThan = "info_small_game_not_enough_hunger";
					UIManager.Instance.infoDialogPanel.OnOkFunc = null;
				}
			}
			
			if(sgc.awardMood_ < 0)
			{
				if(Player.Instance.moodValue_.Value < Mathf.Abs(sgc.awardMood_))
				{
					showDlg = true;
					strLowerThan = "info_small_game_not_enough_mood";
					UIManager.Instance.infoDialogPanel.OnOkFunc = null;
				}
			}
			
			if(sgc.awardHealth_ < 0)
			{
				if(Player.Instance.healthValue_.Value < Mathf.Abs(sgc.awardHealth_))
				{
					showDlg = true;
					strLowerThan = "info_small_game_not_enough_health";
					UIManager.Instance.infoDialogPanel.OnOkFunc = null;
				}
			}
			
			// Checked last, so when action is short its message and shop handler win over any
			// earlier failure.
			if(Player.Instance.actionValue_.Value < Mathf.Abs(Player.Instance.playSmallGameNeedActionNum_.Value))
			{
				showDlg = true;
				strLowerThan = "info_small_game_not_enough_action_num";
				
				// The action check replaces the dialog's OK handler with the shop. The other hard
				// checks clear it, so OK only closes the dialog.
				UIManager.Instance.infoDialogPanel.OnOkFunc = OnOkToBuyAction;
			}
		
			// With no failure the game starts at once and no dialog is shown.
			if(showDlg)
			{
				UIManager.Instance.infoDialogPanel.textLabel.localizeText = strLowerThan;
				UIManager.Instance.infoDialogPanel.Show();
			}
			else
			{
				StartSmallGame();
			}
		}
	}
	
	private void StartSmallGame()
	{
		int _idTemp = smallGameUIItem.smallGameId_;
		SmallGameConfig _sgc = SmallGameConfig.dict_[_idTemp];

		// 统计 小游戏 事件 -- 3种，单独……
		AchievementLogic(_idTemp);
		
		float timeValueTemp = 1.0f;
		
		// Started by name, which allows only one argument, so the config and the delay are packed
		// into an object array.
		StartCoroutine("StartSmallGameCoroutine", new object[]{_sgc, timeValueTemp});
	}
	
	private bool OnOkToContinueStartSmallGame()
	{
		StartSmallGame();
		return true;
	}
	
	private bool OnOkToBuyAction()
	{
		UIManager.Instance.SmallGamePanel.Hide();
	
		UIManager.Instance.IsActionValueNotEnough_ = true;
		UI_Button_Shop.OpenShop();
		return true;
	}
	
	/// <summary>
	/// Waits the given seconds, marks the next scene as reached from a small game, starts the
	/// play-time query and jumps to the configured scene.
	/// </summary>
	private IEnumerator StartSmallGameCoroutine(object[] argArr)
	{
		SmallGameConfig config = argArr[0] as SmallGameConfig;
		float timeValue = (float)argArr[1];
		
		yield return new WaitForSeconds(timeValue);
		
		Player.Instance.isFromSmallGame_ = true;
		StatisticEventTimeManager.Instance.smallGame_TimeQuery_.Start();
	
		Player.Instance.JumpToScene(config.sceneName);
	}
	
	/// <summary>
	/// Only ids 1, 2 and 3 increment an achievement counter; other ids count nothing.
	/// </summary>
	private void AchievementLogic(int id)
	{
		switch(id)
		{
		case 1:
			AchievementManager.Instance.conditionDict_["game_count_paizhao"].Value += 1;
			break;
		case 2:
			AchievementManager.Instance.conditionDict_["game_count_pintu"].Value += 1;
			break;
		case 3:
			AchievementManager.Instance.conditionDict_["game_count_zhaocha"].Value += 1;
			break;
		default:
			break;
		}		
	}
	
	/// <summary>
	/// Checks hunger, then mood, then health against myValue, and names only the first one that is
	/// low. A low stat sets showDlg and points OK at continuing the start; showDlg is never cleared
	/// here. The returned text fills #text#, #num# and #ratio#, with the ratio as a whole-number
	/// percent, so 0.5 shows as 50 percent. The text is built even when no stat is low, with #text#
	/// left empty.
	/// </summary>
	private string CheckLower(int myValue, float myRatio)
	{
		string retStr = string.Empty;
	
		string baseStrTemp = Localization.instance.Get("info_small_game_property_low_than");
		
		string propertyText = string.Empty;

		string ratioText = myRatio.ToString("P0");
		
		if(Player.Instance.hungeryValue_.Value < myValue)
		{
			showDlg = true;
		
			propertyText = Localization.instance.Get("info_small_game_hunger_low_than");
		}
		else if(Player.Instance.moodValue_.Value < myValue)
		{
			showDlg = true;
		
			propertyText = Localization.instance.Get("info_small_game_mood_low_than");
		}
		else if(Player.Instance.healthValue_.Value < myValue)
		{
			showDlg = true;
			propertyText = Localization.instance.Get("info_small_game_health_low_than");
		}
		
		if(showDlg)
		{
			UIManager.Instance.infoDialogPanel.OnOkFunc = OnOkToContinueStartSmallGame;
		}
		
		Debug.Log("text : " + propertyText);
		
		baseStrTemp = baseStrTemp.Replace("#text#", propertyText);
		baseStrTemp = baseStrTemp.Replace("#num#", myValue.ToString());
		retStr = baseStrTemp.Replace("#ratio#", ratioText);
		
		return retStr;
	}
}
