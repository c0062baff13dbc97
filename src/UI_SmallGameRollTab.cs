/*
 * Roll tab for the small-game panel. Awake registers the tutorial finger object with
 * DynamicUIManager and OnDestroy removes it, and each refreshes the help panel's outer objects
 * after the change. The static InitUI_SmallGamePanel fills each non-empty slot of the tab's grid
 * from SmallGameConfig and the player's action cost.
 */
using UnityEngine;

public class UI_SmallGameRollTab : MonoBehaviour
{
	public GameObject finger_small_game_start_1;

	#region object pool
	private void Awake()
	{
		RegisterHelpObject();
		UIManager.Instance.HelpPanel.SetAllOuterObject();
	}
	
	private void OnDestroy()
	{
		UnRegisterHelpObject();
		UIManager.Instance.HelpPanel.SetAllOuterObject();
	}
	#endregion
	
	#region help object
	private void RegisterHelpObject()
	{
		DynamicUIManager.Instance.AddHelpObject(finger_small_game_start_1);
	}
	
	private void UnRegisterHelpObject()
	{
		DynamicUIManager.Instance.RemoveHelpObject(finger_small_game_start_1);
	}
	#endregion
	
	#region logic function
	public static void InitUI_SmallGamePanel()
	{
		int sortedChildLength = UIManager.Instance.smallGame_RollTab_.tabGrid.sortedChild_.Length;
	
		Transform[] sortedChildArr = UIManager.Instance.smallGame_RollTab_.tabGrid.sortedChild_;
		// Each sorted grid child holds its UI_SmallGameUIItem on its first child. A slot whose id
		// is 0 is left untouched.
		for(int i = 0; i < sortedChildLength; ++i)
		{
			UI_SmallGameUIItem smallGameUIItemTemp = sortedChildArr[i].GetChild(0).GetComponent<UI_SmallGameUIItem>();

			if(smallGameUIItemTemp.smallGameId_ == 0)// skip empty
			{
				continue;
			}
		
			// A non-zero id that is absent from SmallGameConfig.dict_ throws and stops the
			// remaining slots from being filled.
			SmallGameConfig sgcTemp = SmallGameConfig.dict_[smallGameUIItemTemp.smallGameId_];
			
			// name
			smallGameUIItemTemp.nameLabel.localizeText = sgcTemp.name_;
			
			// icon
			if(sgcTemp.icon_ != string.Empty)
			{
				// Icons are looked up under Resources/SmallGameIcon by the configured name.
				Texture2D texIcon = Resources.Load("SmallGameIcon/" + sgcTemp.icon_, typeof(Texture2D)) as Texture2D;
				if(null == texIcon)
				{
					Debug.LogWarning("small game icon not exist: " + sgcTemp.icon_);
				}
				
				// 这里是new一个material，不然直接改公共的，所有小游戏图片都被改了
				Material iconMaterial = Instantiate(smallGameUIItemTemp.iconTexture.material) as Material;
				smallGameUIItemTemp.iconTexture.material = null;
				smallGameUIItemTemp.iconTexture.material = iconMaterial;
				smallGameUIItemTemp.iconTexture.material.mainTexture = texIcon;
				// Resizes the widget to the loaded texture's pixel size.
				smallGameUIItemTemp.iconTexture.MakePixelPerfect();
			}
			else
			{
				Debug.LogWarning("小游戏的图标没有配置");
			}
			
			
			// desc
			smallGameUIItemTemp.descLabel.localizeText = sgcTemp.desc_;
			
			// value
			smallGameUIItemTemp.hungerLabel.text = UIUtil.IntToStr(sgcTemp.awardHunger_);
			smallGameUIItemTemp.healthLabel.text = UIUtil.IntToStr(sgcTemp.awardHealth_);
			smallGameUIItemTemp.moodLabel.text = UIUtil.IntToStr(sgcTemp.awardMood_);
			// The action cost comes from the player, not the config, so every filled slot shows
			// the same number.
			smallGameUIItemTemp.actionLabel.text = UIUtil.IntToStr(Player.Instance.playSmallGameNeedActionNum_.Value);
		}
	}
	
	#endregion
}
