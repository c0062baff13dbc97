/*
 * Panel that hosts the interactive roll tab, whose pages are feed, rest, doctor, sport, gift and
 * store. While it exists, it registers its store close pointer with DynamicUIManager. Show also
 * shows the roll tab and drives the feeding tutorial steps. Hide does nothing while canHide_ is
 * false; otherwise it hides the tab, may trigger help event 5, and unloads both this panel's and
 * the tab's prefabs.
 */
using UnityEngine;

public class UI_InteractiveRollPanel : UI_PanelBase
{
	public UILabel title;
		
	public GameObject gameItemPrefab;

	public GameObject finger_store_close_button;

	private void Awake()
	{
		RegisterHelpObject();
		// Refreshes the help panel after registering, so the new pointer object is included;
		// OnDestroy does the same after removing it.
		UIManager.Instance.HelpPanel.SetAllOuterObject();
	}

	private void OnDestroy()
	{
		UnRegisterHelpObject();
		UIManager.Instance.HelpPanel.SetAllOuterObject();
	}

	private void RegisterHelpObject()
	{
		DynamicUIManager.Instance.AddHelpObject(finger_store_close_button);
	}

	private void UnRegisterHelpObject()
	{		
		DynamicUIManager.Instance.RemoveHelpObject(finger_store_close_button);
	}

	public void OpenGift()
	{
		UIManager.Instance.RollPanel_Interactive.Show();
		// OpenGift, OpenFeed and OpenStore differ only in the page, each being the ROLL_Type value
		// minus one.
		UIManager.Instance.rollTab_interactive_.SetPage((int)ROLL_Type.TYPE_GIFT - 1);
	}

	public void OpenFeed()
	{
		UIManager.Instance.RollPanel_Interactive.Show();
		UIManager.Instance.rollTab_interactive_.SetPage((int)ROLL_Type.TYPE_FEED - 1);		
	}
	
	public void OpenStore()
	{
		UIManager.Instance.RollPanel_Interactive.Show();
		UIManager.Instance.rollTab_interactive_.SetPage((int)ROLL_Type.TYPE_STORE - 1);
	}
	
	/// <summary>
	/// Receives a zero-based page index; the increment turns it back into a ROLL_Type value. An
	/// index matching no type leaves the title unchanged.
	/// </summary>
	private void OnRollTabRollFinish(int itemType)
	{
		itemType ++;
		if (itemType == (int)ROLL_Type.TYPE_FEED)
		{
			title.localizeText = "hd_feed";
		}
		if (itemType == (int)ROLL_Type.TYPE_REST)
		{
			title.localizeText = "hd_rest";			
		}
		if(itemType == (int)ROLL_Type.TYPE_DOCTOR)
		{
			title.localizeText = "hd_doctor";
		}
		if(itemType == (int)ROLL_Type.TYPE_SPORT)
		{
			title.localizeText = "hd_sport";
		}
		if(itemType == (int)ROLL_Type.TYPE_GIFT)
		{
			title.localizeText = "hd_gift";
		}
		if(itemType == (int)ROLL_Type.TYPE_STORE)
		{
			title.localizeText = "hd_store";
		}
	}
    public override void Show()
    {
		base.Show();
		UIManager.Instance.rollTab_interactive_.Show();
		
		// During the first feed tutorial step, Show displays that step's pointer info.
		if(HelpManager.Instance.is_finger_feed_1)
		{
			HelpManager.Instance.ShowInfo(UIManager.Instance.HelpPanel.finger_feed_1);
		}
		
		// The feed-button step clears its flag first so it runs once, jumps to the feed page, then
		// advances the help sequence.
		if(HelpManager.Instance.is_finger_feed_button_)
		{
			HelpManager.Instance.is_finger_feed_button_ = false;
			UIManager.Instance.rollTab_interactive_.SetPage((int)ROLL_Type.TYPE_FEED - 1);
			HelpManager.Instance.NextContent();
		}
    }

    public override void Hide()
    {
		if(!canHide_)
           return;
		base.Hide();
		UIManager.Instance.rollTab_interactive_.Hide();
		
		// A pending event 5 fires once, when the panel is actually hidden.
		if(HelpManager.Instance.nextIsEvent_5_)
		{
			HelpManager.Instance.nextIsEvent_5_ = false;
			HelpManager.Instance.ShowEvent_5();
		}
		
		// Both prefabs are unloaded, so the next load runs Awake again and repeats the help
		// registrations.
		DynamicUIManager.Instance.UnLoadPrefab("UI_InteractiveRollPanel");
		DynamicUIManager.Instance.UnLoadPrefab("InteractiveRollTab");
    }
}
