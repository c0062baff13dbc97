/*
 * No button of the info dialog: runs OnNoFunc if set, and hides the dialog unless it returns
 * false.
 */
using UnityEngine;

public class UI_InfoDialog_No_Btn : MonoBehaviour 
{
    public UI_InfoDialogPanel dialogPanel;

    void OnClick()
    {
        bool close = true;
        if (dialogPanel.OnNoFunc != null)
        {
            close = dialogPanel.OnNoFunc();
        }
        if (close)
        {
            dialogPanel.Hide();
        }
    }
}
