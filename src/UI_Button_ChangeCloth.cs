/*
 * Shows the clothing panel on click; Update does nothing.
 */
using UnityEngine;

public class UI_Button_ChangeCloth : MonoBehaviour
{
    private void OnClick()
    {
        UIManager.Instance.ClothingPanel.Show();
    }

    private void Update()
    {
    }
}
