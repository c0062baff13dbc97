/*
 * Shared confirmation dialog whose OK and No buttons run OnOkFunc and OnNoFunc. Enabling it sends
 * OnShow to every object in childArray. Show blocks the UI; Hide unblocks it and clears both
 * callbacks, so callers set them again before each Show.
 */
using UnityEngine;

public class UI_InfoDialogPanel : UI_PanelBase 
{
    public UILabel textLabel;

    public delegate bool ButtonDelegate();

    public ButtonDelegate OnOkFunc;

    public ButtonDelegate OnNoFunc;

    public GameObject[] childArray;

    void OnEnable()
    {
        for (int ii = 0; ii < childArray.Length; ++ii)
        {
            childArray[ii].SendMessage("OnShow", SendMessageOptions.DontRequireReceiver);
        }
    }

    public override void Show()
    {
        //先拦截第一次的抬起消息屏蔽
        UIManager.Instance.uiTouchScreenManager.IsIgnoreFirstFingerUp_ = true;
        
        set_WillDelay_ = false;

        UIManager.Instance.BlockUI = true;

        base.Show();
    }

    public override void Hide()
    {
        UIManager.Instance.BlockUI = false;
        base.Hide();
        OnOkFunc = null;
        OnNoFunc = null;
    }
}
