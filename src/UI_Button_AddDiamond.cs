/*
 * Opens the recharge panel on click, and each frame shows the first-time-recharge sprite until
 * that recharge is finished, then the normal sprite.
 */
using UnityEngine;

public class UI_Button_AddDiamond : MonoBehaviour
{
    public UIGrid parentGrid_;

    public UISprite normalSprite_;
    public UISprite firstTimeRechargeSprite_;
    private void OnClick()
    {
        LConsole.Log("充值按钮：click");
        UIManager.Instance.GoRecharegePanel();
		
		// While the recharge pointer step is active, the click hides its pointer, clears the flag
		// so the step runs once, and advances the help sequence.
		if(HelpManager.Instance.is_finger_recharge_)
		{
			UI_AccessorManager.Instance.GetItem("finger_recharge").gameObject.SetActive(false);
			HelpManager.Instance.is_finger_recharge_ = false;
			HelpManager.Instance.NextContent();
		}
    }

    private void Update()
    {
        if (RequestFirstTimeRecharge.Instance.IsFirstTimeRechargeFinish)
        {
            normalSprite_.gameObject.SetActive(true);
            firstTimeRechargeSprite_.gameObject.SetActive(false);
        }
        else
        {
            normalSprite_.gameObject.SetActive(false);
            firstTimeRechargeSprite_.gameObject.SetActive(true);
        }
    }
}
