/*
 * Mirrors the player's hunger, health and mood every frame as slider ratios and "value/max"
 * labels. Awake registers the feed button as a help-guide target and OnDestroy removes it, each
 * followed by a refresh of the help panel's outer objects. Hide also unloads the panel's prefab by
 * name.
 */
using UnityEngine;

public class UI_PlayerStatePanel : UI_PanelBase
{
	public UISlider hungerSlider;
	public UISlider moodSlider;
	public UISlider healthSlider;

	public UILabel hungerLabel;
	public UILabel moodLabel;
	public UILabel healthLabel;
	
	public GameObject finger_feed_button;
	
	void Awake()
	{
		RegisterHelpObject();
		// Refreshed after registration so the help panel includes the feed button.
		UIManager.Instance.HelpPanel.SetAllOuterObject();
	}
	
	void OnDestroy()
	{
		UnRegisterHelpObject();
		UIManager.Instance.HelpPanel.SetAllOuterObject();
	}
	
	private void RegisterHelpObject()
	{
		DynamicUIManager.Instance.AddHelpObject(finger_feed_button);
	}
	
	private void UnRegisterHelpObject()
	{
		DynamicUIManager.Instance.RemoveHelpObject(finger_feed_button);
	}
	
	
	void Update()
	{
		hungerSlider.sliderValue = Player.Instance.HungerValueRatio;
		healthSlider.sliderValue = Player.Instance.HealthValueRatio;
		moodSlider.sliderValue = Player.Instance.MoodValueRatio;

		hungerLabel.text = Player.Instance.hungeryValue_.Value.ToString() + "/" + Player.MaxStateValue.ToString();
		healthLabel.text = Player.Instance.healthValue_.Value.ToString() + "/" + Player.MaxStateValue.ToString();
		moodLabel.text = Player.Instance.moodValue_.Value.ToString() + "/" + Player.MaxStateValue.ToString();
	}
	
	public override void Hide()
	{
		base.Hide();
		DynamicUIManager.Instance.UnLoadPrefab("UI_PlayerStatePanel");
	}
}
