/*
 * Advances the help sequence during the small-game tutorial step, then shows the small-game panel.
 */
using UnityEngine;

public class UI_Button_Game : MonoBehaviour
{
    private void OnClick()
    {
		if(HelpManager.Instance.is_finger_small_game_start_1_)
		{
			HelpManager.Instance.NextContent();
		}
        UIManager.Instance.SmallGamePanel.Show();
    }
}
