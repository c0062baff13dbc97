/*
 * Small-game UI buttons. The close button tells notifyObj to run CloseGame, and the Ok and No
 * buttons run the dialog's matching optional delegate, then hide the dialog through the shared
 * fade helper.
 */
using UnityEngine;

public class SmallGameUtil
{
    public const float TimeNotEnoughPercentage = 0.2f;
}

public class SmallGame_CloseButton : MonoBehaviour
{
    public GameObject notifyObj;

    void OnClick()
    {
        if (notifyObj != null)
		{
			// SendMessage works by method name, so notifyObj needs a component with a CloseGame
			// method.
			notifyObj.SendMessage("CloseGame");
		}
    }
}

public class SmallGame_Dialog_No_Btn : MonoBehaviour
{
    public SmallGame_OkNo_Dialog dialog_;

    void OnClick()
    {
        // The delegate runs before Hide, while the dialog is still active.
        if (dialog_.OnNoFunc != null)
        {
            dialog_.OnNoFunc();
        }
        dialog_.Hide();
    }
}

public class SmallGame_Dialog_Ok_Btn : MonoBehaviour
{
    public SmallGame_OkNo_Dialog dialog_;

    void OnClick()
    {
        if (dialog_.OnOkFunc != null)
        {
            dialog_.OnOkFunc();
        }
        dialog_.Hide();
    }
}

public class SmallGame_OkNo_Dialog : MonoBehaviour
{
    public delegate void ButtonDelegate();

    public ButtonDelegate OnOkFunc;
    public ButtonDelegate OnNoFunc;

    public UILabel infoLabel;

    #region public function

    public void Show()
    {
        Panel_FadeEffect.ShowPanel(gameObject, null);
    }

    public void Hide()
    {
        Panel_FadeEffect.HidePanel(gameObject, null);
    }
    #endregion
}
