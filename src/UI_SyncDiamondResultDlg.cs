/*
 * Self-hiding result dialog. Show schedules DelayHide after 3.5 s, which hides the dialog, calls
 * onPostHide_ if set and then clears it, so each callback runs once.
 */
using UnityEngine;

public class UI_SyncDiamondResultDlg : MonoBehaviour
{
	public UILabel textLabel_;
	
	public PostHideDelegate onPostHide_;
	
	public void Show()
	{
		this.gameObject.SetActive(true);
		Invoke("DelayHide", 3.5f);
	}
	
    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
	private void DelayHide()
	{
		Hide();
		
		if (onPostHide_ != null)
		{
			onPostHide_();
		}
		
		onPostHide_ = null;
	}
	
	public delegate void PostHideDelegate();
}
