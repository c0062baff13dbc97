/*
 * Shows the date panel when clicked.
 */
using UnityEngine;

public class UI_Button_Level : MonoBehaviour
{
    private void OnClick()
    {

        UIManager.Instance.DatePanel.Show();
    }
}
