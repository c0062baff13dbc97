/*
 * A share button that blocks further clicks after one share until UI_ShareObject's callback or a
 * three-second timer sets canClick_ back to true.
 */
using UnityEngine;

public class UI_ShareButton : MonoBehaviour 
{
	static public bool canClick_ = true;
	
	public GameObject shareObject;
	
	void OnClick()
	{
		if(!canClick_)
			return;
		
		StatisticalUtils.OnEvent("click_share");
		
		canClick_ = false;
		
		LConsole.Log("按钮 ： 分享");
		
		Invoke("TimeOutReset",3.0f);
		SNSUtils.share(shareObject,"我新认识了一个美女哦，我想把她介绍给你们，这是她的联系方式 ： http://www.share-host.example/games/recommend.html",Application.streamingAssetsPath + "/share_start_game.jpg");
	}
	
	void TimeOutReset()
	{
		canClick_ = true;
	}
}
