/*
 * OK button of the info dialog: runs OnOkFunc if set, and hides the dialog unless it returns
 * false.
 */
using UnityEngine;

public class UI_InfoDialog_OK_Btn : MonoBehaviour 
{
    public UI_InfoDialogPanel dialogPanel;

    void OnClick()
    {
        bool close = true;
        if (dialogPanel.OnOkFunc != null)
        {
            close = dialogPanel.OnOkFunc();
        }
        if (close)
        {
            dialogPanel.Hide();
        }
    }
}
