/*
 * Instruction panel that turns off touch-screen operation while shown and turns it back on when
 * hidden; its OK button only hides the panel.
 */
using UnityEngine;
using Mars;
using LuaInterface;

public class UI_InstructionPanel : UI_PanelBase {

    private void OnOkButton()
    {
        this.Hide();
    }

    public override void Show()
    {
        base.Show();
        UIManager.Instance.uiTouchScreenManager.EnableOperate = false;
    }

    public override void Hide()
    {
        base.Hide();
        UIManager.Instance.uiTouchScreenManager.EnableOperate = true;
    }
}
