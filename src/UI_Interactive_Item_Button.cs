/*
 * Opens the interactive roll panel at the page in itemType, first hiding whichever of the
 * interactive or player state panels hosts the button.
 */
using UnityEngine;

public class UI_Interactive_Item_Button : MonoBehaviour
{
    /// <summary>
    /// Zero-based page index, the same form SetPage takes, hence the comparison with TYPE_FEED - 1.
    /// </summary>
    public int itemType;
	
	public bool isInPlayerStatePanel_;
	public bool isInInteractivePanel_ = true;
	
    private void OnClick()
    {
		// During the feed-button tutorial, only the feed button responds, and clicking it hides
		// the tutorial pointer.
		if(HelpManager.Instance.is_finger_feed_button_)
		{
			if(itemType != (int)ROLL_Type.TYPE_FEED - 1)
				return;
			if(HelpManager.Instance.is_finger_feed_button_)
			{
				HelpUtil.SetActiveSafe(UIManager.Instance.HelpPanel.finger_feed_button, false);
			}
		}
		
		if(isInInteractivePanel_)
		{
	        // canHide_ is set first because Hide is blocked while it is false.
	        UIManager.Instance.InteractivePanel.canHide_ = true;
	        UIManager.Instance.InteractivePanel.Hide();
		}
		
		if(isInPlayerStatePanel_)
		{
			UIManager.Instance.PlayerStatePanel.canHide_ = true;
            UIManager.Instance.PlayerStatePanel.Hide();
		}
		
        UIManager.Instance.RollPanel_Interactive.Show();
        UIManager.Instance.rollTab_interactive_.SetPage(itemType);
        
    }
}
