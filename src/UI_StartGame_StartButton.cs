/*
 * The click only sets a static flag. Update polls that flag each frame and jumps to the main scene
 * once no config wait remains and no forced update is pending.
 */
using UnityEngine;

public class UI_StartGame_StartButton : MonoBehaviour
{
	[HideInInspector]
	public static bool willGoToMainScene_ = false;
	
	private bool hasLoad_ = false;
	
	private void OnClick()
	{
		willGoToMainScene_ = true;
	}
	
	private void Update()
	{
		// hasLoad_ makes the jump happen at most once per instance.
		if(hasLoad_)
		{
			return;
		}

		// 已按下 开始游戏 && 资源包全下载完毕
		if(willGoToMainScene_ && StartGame.WaitForGoodConfig <= 0 && !CheckGameApkUpdate.IsForceUpdateApk_)
		{
			willGoToMainScene_ = false;
			hasLoad_ = true;
		
			Player.Instance.JumpToScene("MainScene_Dynamic");
		}
	}
}
