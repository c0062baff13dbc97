/*
 * Shows the player state panel when clicked.
 */
using UnityEngine;

public class UI_Button_Head : MonoBehaviour
{
    private void OnClick()
    {
        UIManager.Instance.PlayerStatePanel.Show();
    }
}
