/*
 * Opens the interactive roll panel on its gift page when clicked.
 */
using UnityEngine;

public class UI_Button_Gift : MonoBehaviour
{
    private void OnClick()
    {
        UIManager.Instance.RollPanel_Interactive.OpenGift();
    }
}
