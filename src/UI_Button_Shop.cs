/*
 * Opens the interactive roll panel on its store page; OpenShop is static so code without a button
 * instance can call it too.
 */
using UnityEngine;

public class UI_Button_Shop : MonoBehaviour
{
    private void OnClick()
    {
		OpenShop();
    }
	
	public static void OpenShop()
	{
		UIManager.Instance.RollPanel_Interactive.Show();
        // SetPage takes a zero-based index, hence the enum value minus one.
        UIManager.Instance.rollTab_interactive_.SetPage((int)ROLL_Type.TYPE_STORE - 1);
	}
}
