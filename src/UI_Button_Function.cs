/*
 * Shows the function panel when clicked.
 */
using UnityEngine;

public class UI_Button_Function : MonoBehaviour
{
    private void OnClick()
    {
        UIManager.Instance.FunctionPanel.Show();
    }
}
