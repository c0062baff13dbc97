/*
 * Shows the player's heart, action, gold, diamond, heart level and relation text on the main
 * screen and keeps them current. Start subscribes handlers to the player's value change events and
 * fills every label and slider once. OnDestroy removes those handlers along with the tutorial
 * pointers registered in Awake. Each handler ignores events where the old and new values are
 * equal, and it rereads the player's current value rather than using the argument.
 */
using UnityEngine;

public class UI_MainPanel : UI_PanelBase
{
    public UILabel heartLabel;
    public UILabel actionLabel;
    public UILabel goldLabel;
    public UILabel diamondLabel;
	public UILabel heartLevelLabel;
	public UILabel relationLabel;
	
	public UISlider heartSlider;
	public UISlider actionSlider;

	public GameObject finger_date_button;
	public GameObject finger_lock;
	public GameObject finger_gift_button;
	public GameObject finger_small_game_button;
	public GameObject finger_head;
	public GameObject finger_interactive_button;
	public GameObject finger_function_button;

	private void Awake()
	{
		RegisterHelpObject();
	}
	
	private void OnDestroy()
	{
		UnRegisterHelpObject();
		UnRegisterCallBack();
	}
	
	private void RegisterHelpObject()
	{
		DynamicUIManager.Instance.AddHelpObject(finger_date_button);
		DynamicUIManager.Instance.AddHelpObject(finger_lock);
		DynamicUIManager.Instance.AddHelpObject(finger_gift_button);
		DynamicUIManager.Instance.AddHelpObject(finger_small_game_button);
		DynamicUIManager.Instance.AddHelpObject(finger_head);
		DynamicUIManager.Instance.AddHelpObject(finger_interactive_button);
		DynamicUIManager.Instance.AddHelpObject(finger_function_button);
	}
	
	private void UnRegisterHelpObject()
	{
		DynamicUIManager.Instance.RemoveHelpObject(finger_date_button);
		DynamicUIManager.Instance.RemoveHelpObject(finger_lock);
		DynamicUIManager.Instance.RemoveHelpObject(finger_gift_button);
		DynamicUIManager.Instance.RemoveHelpObject(finger_small_game_button);
		DynamicUIManager.Instance.RemoveHelpObject(finger_head);
		DynamicUIManager.Instance.RemoveHelpObject(finger_interactive_button);
		DynamicUIManager.Instance.RemoveHelpObject(finger_function_button);
	}
    private void SetUpInitialValue()
    {
        // Shows the points within the current level over the points needed for the next level,
        // from RelationConfig for the current level; e.g. 4 of 10 gives "4/10".
        heartLabel.text = Player.Instance.heartValueEachLevel_.Value.ToString() + "/" + RelationConfig.dict_[Player.Instance.heartLevel_.Value].heartValueToNextLevel_.Value;
		actionLabel.text = Player.Instance.actionValue_.Value.ToString() + "/" + Player.MaxActionValue;
        goldLabel.text = Player.Instance.goldValue_.Value.ToString();
        diamondLabel.text = Player.Instance.diamondValue_.Value.ToString();
		// e.g. level 2 gives "Lv2".
		heartLevelLabel.text = "Lv" + Player.Instance.heartLevel_.Value.ToString();
		heartSlider.sliderValue = Player.Instance.HeartValueRatio;
		actionSlider.sliderValue = Player.Instance.ActionValueRatio;
		
		RelationConfig config = RelationConfig.dict_[Player.Instance.heartLevel_.Value];
        relationLabel.localizeText = config.desc_;
    }

    private void RegisterCallBack()
    {
        Player.Instance.heartValueEachLevel_.OnValueChange += On_Heart_Change;
        Player.Instance.actionValue_.OnValueChange += On_ActionValue_Change;
        Player.Instance.goldValue_.OnValueChange += On_Gold_Change;
        Player.Instance.diamondValue_.OnValueChange += On_Diamond_Change;
		Player.Instance.heartLevel_.OnValueChange += On_HeartLevelChange;
    }
    private void UnRegisterCallBack()
    {
        Player.Instance.heartValueEachLevel_.OnValueChange -= On_Heart_Change;
        Player.Instance.actionValue_.OnValueChange -= On_ActionValue_Change;
        Player.Instance.goldValue_.OnValueChange -= On_Gold_Change;
        Player.Instance.diamondValue_.OnValueChange -= On_Diamond_Change;
		Player.Instance.heartLevel_.OnValueChange -= On_HeartLevelChange;
    }
    private void Start()
    {
        // Subscribing before filling the labels means changes made after this point also reach the
        // labels.
        RegisterCallBack();
        SetUpInitialValue();
    }

	/// <summary>
	/// Shared by the heart and level handlers, because the denominator depends on the current
	/// level.
	/// </summary>
	private void RefreshHeart()
	{
		heartLabel.text = Player.Instance.heartValueEachLevel_.Value.ToString() + "/" + RelationConfig.dict_[Player.Instance.heartLevel_.Value].heartValueToNextLevel_.Value;
        heartSlider.sliderValue = Player.Instance.HeartValueRatio;
	}

    private void On_Heart_Change(PropertyCrypt<int> sender, int oldValue, int newValue)
    {
        if (oldValue != newValue)
        {
			RefreshHeart();
        }
    }
  
    private void On_ActionValue_Change(PropertyCrypt<int> sender, int oldValue, int newValue)
    {
        if (oldValue != newValue)
        {
			actionLabel.text = Player.Instance.actionValue_.Value.ToString() + "/" + Player.MaxActionValue;
			actionSlider.sliderValue = Player.Instance.ActionValueRatio;
        }
    }

    private void On_Gold_Change(PropertyCrypt<int> sender, int oldValue, int newValue)
    {
        if (oldValue != newValue)
        {
            goldLabel.text = Player.Instance.goldValue_.Value.ToString();
        }
    }

    private void On_Diamond_Change(PropertyCrypt<int> sender, int oldValue, int newValue)
    {
        if (oldValue != newValue)
        {
            diamondLabel.text = Player.Instance.diamondValue_.Value.ToString();
        }
    }
    /// <summary>
    /// A level change updates the level label and relation text, then the heart label and slider,
    /// since the points needed for the next level change with the level.
    /// </summary>
    private void On_HeartLevelChange(PropertyCrypt<int> sender, int oldValue, int newValue)
    {
        if (oldValue != newValue)
        {
            heartLevelLabel.text = "Lv" + Player.Instance.heartLevel_.Value.ToString();
            RelationConfig config = RelationConfig.dict_[Player.Instance.heartLevel_.Value];
            relationLabel.localizeText = config.desc_;
			
			RefreshHeart();
        }
    }
}
