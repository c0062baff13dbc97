/// <summary>
/// Action-clip dialog that blocks other UI input while shown, and on hide unblocks it and hides the
/// shared action texture.
/// </summary>
public class UI_Lock_ActionDlg : UI_PanelBase {
    public UILabel completionLabel;
    public UILabel descLabel;

    public override void Show() {
        UIManager.Instance.BlockUI = true;
        base.Show();
    }

    public override void Hide() {
        UIManager.Instance.BlockUI = false;
        base.Hide();
        UIManager.Instance.actionTextureObj.SetActive(false);
    }
} // !class
