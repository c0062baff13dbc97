using UnityEngine;
using System.Collections;

/// <summary>
/// Scene change (Player.JumpToScene): the old scene's panels leave the back stack, the level is
/// loaded, and when showLoading_ is set the loading screen (UI_JumpLoadingPanel) stays over the new
/// scene for loadingTime_ seconds.
/// </summary>
public class JumpController : MonoBehaviour
{
	public static bool showLoading_ = true;
	public static float loadingTime_ = 2f;

	public static void JumpToScene(string sceneName)
	{
		LConsole.Log("跳转场景 : " + sceneName);

		// 场景切换后，旧场景的面板都会被销毁
		UI_PanelBase._panelStack_.Clear();

		if(showLoading_)
		{
			GameObject obj = new GameObject("JumpLoading");
			DontDestroyOnLoad(obj);
			obj.AddComponent<UI_JumpLoadingPanel>().Show();
			JumpController controller = obj.AddComponent<JumpController>();
			controller.StartCoroutine(controller.HideLoadingCoroutine());
		}

		Application.LoadLevel(sceneName);
	}

	IEnumerator HideLoadingCoroutine()
	{
		yield return new WaitForSeconds(loadingTime_);
		Destroy(gameObject);
	}
}
