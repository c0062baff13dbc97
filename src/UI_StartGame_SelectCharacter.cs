/*
 * On click, replaces the #UID# marker in the localized text with an MD5 hash of the device's
 * unique identifier. It then shows the dialog.
 */
using UnityEngine;

public class UI_StartGame_SelectCharacter : MonoBehaviour
{
	private void OnClick()
	{
		LConsole.Log("按钮 : 微信交友");
		
		string contentTemp = Localization.instance.Get("info_start_game_wei_xin_jiao_you");
		contentTemp = contentTemp.Replace("#UID#", BuyGoodsRecord.GetMD5Hash(SystemInfo.deviceUniqueIdentifier));
		StartGame.Instance.weiXinJiaoYouPanel_.textLabel_.text = contentTemp;
		StartGame.Instance.weiXinJiaoYouPanel_.Show();
	}
}
