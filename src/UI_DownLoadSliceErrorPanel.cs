/*
 * Error panel for a failed slice download. Show blocks touch operations; Hide restores them and is
 * also run by the OK button handler.
 */
using UnityEngine;

public class UI_DownLoadSliceErrorPanel : MonoBehaviour
{
    void OnOkButtonClick()
    {
        Hide();
    }

    public void Show()
    {
        gameObject.SetActive(true);
        UIManager.Instance.uiTouchScreenManager.EnableOperate = false;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        UIManager.Instance.uiTouchScreenManager.EnableOperate = true;
    }
}
