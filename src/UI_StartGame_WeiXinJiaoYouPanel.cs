/*
 * Shows and hides a panel whose OnOk handler just hides it.
 */
using UnityEngine;

public class UI_StartGame_WeiXinJiaoYouPanel : MonoBehaviour {

	public UILabel textLabel_;
	
	void OnOk()
	{
		Hide();
	}
	
	public void Hide(){
		this.gameObject.SetActive(false);
	}
	
	public void Show(){
		this.gameObject.SetActive(true);
	}
}
