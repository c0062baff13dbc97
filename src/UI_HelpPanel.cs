/*
 * Tutorial overlay holding the dialog box, speaker portraits and many finger pointer objects. Most
 * finger fields are looked up by name through DynamicUIManager.GetHelpObject in SetAllOuterObject,
 * which runs on Awake and again whenever a panel adds or removes help objects. A one-shot
 * finger-up listener lets a tap advance the help content: SetFingerUpCallBack subscribes at the
 * end of the frame, the first finger-up calls NextContent and unsubscribes, and hasTouch_ blocks
 * repeats until it is rearmed. DelayHide hides the panel after one second unless Show cancels it
 * first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_HelpPanel : MonoBehaviour {

	public GameObject clickMask;

	public GameObject dlgObj;
	public GameObject manObj;
	public GameObject girlObj;
	public GameObject gzryObj;
    public GameObject man_HuanXiang_Obj;
    public GameObject man_Normal_Obj;

	public GameObject manTextObj;
	public GameObject girlTextObj;
	public GameObject gzryTextObj;
	public UILabel manLabel;
	public UILabel girlLabel;
	public UILabel gzryLabel;

	public GameObject skipButton;

	public GameObject three_finger;

	public GameObject finger_lucky_roll;
	public GameObject finger_date_button;
	public GameObject finger_date_start_button;
	public GameObject finger_lucky_action;


	public GameObject finger_lock;
	public GameObject finger_video_1;
	public GameObject finger_lock_fanye;

	public GameObject finger_gift_button;
	public GameObject finger_gift_1;

	public GameObject finger_small_game_button;
	public GameObject finger_small_game_start_1;

	public GameObject finger_head;
	public GameObject finger_interactive_button;

	public GameObject finger_feed_button;
	public GameObject finger_feed_1;

	public GameObject finger_quick_finish_date;
	public GameObject finger_quick_unlock;
	public GameObject finger_video_14;

    public GameObject finger_ranking_button;

	public GameObject finger_date_panel_close_button;
	public GameObject finger_lock_close_button;
	public GameObject finger_video_8;
	public GameObject finger_store_close_button;

	public GameObject finger_function_button;
	public GameObject finger_order_button;
	public GameObject finger_order_back_button;

    public GameObject finger_gold_little_button;
    public GameObject finger_action_value_little_button;

	/// <summary>
	/// Started by name so Show can stop it with StopCoroutine using the same string.
	/// </summary>
	public void DelayHide()
	{
		StartCoroutine ("DelayCloseCoroutine", 1.0f);
	}

	public void Show()
	{
		gameObject.SetActive (true);
		// Cancels a pending DelayHide, so a panel shown again within the second stays visible.
		StopCoroutine ("DelayCloseCoroutine");
	}

	private IEnumerator DelayCloseCoroutine(float timeValue)
	{
		yield return new WaitForSeconds (timeValue);
		gameObject.SetActive (false);
	}

	/// <summary>
	/// False from SetFingerUpCallBack until a tap is handled or the listener is removed. Because
	/// unsubscription is deferred to the end of the frame, it stops further finger-ups in that
	/// frame from calling NextContent again.
	/// </summary>
	private bool hasTouch_;

	/// <summary>
	/// Advances only on the first finger-up after arming, then schedules removal of the listener.
	/// </summary>
	private void FingerGestures_OnFingerUp (int fingerIndex,
                                                                                 Vector2 fingerPos, float timeHeldDown)
	{
		if (!hasTouch_) {
			HelpManager.Instance.NextContent ();
		}

		DeleteFingerUpCallBack ();
		hasTouch_ = true;
	}

	public void SetFingerUpCallBack()
	{
		hasTouch_ = false;
		StartCoroutine ("DelaySetFingerUpCallBack");
	}

	/// <summary>
	/// Subscribing at the end of the frame means finger-ups raised earlier in the current frame do
	/// not reach the handler.
	/// </summary>
	private IEnumerator DelaySetFingerUpCallBack()
	{
		yield return new WaitForEndOfFrame ();
		FingerGestures.OnFingerUp += FingerGestures_OnFingerUp;
	}

	private IEnumerator DelayDeleteFingerUpCallBack()
	{
		yield return new WaitForEndOfFrame ();
		FingerGestures.OnFingerUp -= FingerGestures_OnFingerUp;
		// Also set here, so a removal started directly through DeleteFingerUpCallBack stops any
		// further advancing.
		hasTouch_ = true;
	}

	public void DeleteFingerUpCallBack()
	{
		StartCoroutine ("DelayDeleteFingerUpCallBack");
	}

	void InitObject()
	{
		SetAllOuterObject ();
	}

	void Awake ()
	{
		InitObject ();
	}

	void OnDestroy ()
	{
		// Unsubscribes immediately instead of through the coroutine, because coroutines stop when
		// the object is destroyed.
		FingerGestures.OnFingerUp -= FingerGestures_OnFingerUp;
	}

	/// <summary>
	/// Overwrites each finger field with the current lookup result by name, so the fields track
	/// panels that load and unload; call it again after help objects change.
	/// </summary>
	public void SetAllOuterObject()
	{
		finger_lucky_roll = DynamicUIManager.Instance.GetHelpObject ("finger_lucky_roll");
		finger_date_button = DynamicUIManager.Instance.GetHelpObject ("finger_date_button");
		finger_date_start_button = DynamicUIManager.Instance.GetHelpObject ("finger_date_start_button");
		finger_lucky_action = DynamicUIManager.Instance.GetHelpObject ("finger_lucky_action");


		finger_lock = DynamicUIManager.Instance.GetHelpObject ("finger_lock");
		finger_video_1 = DynamicUIManager.Instance.GetHelpObject ("finger_video_1");
		finger_lock_fanye = DynamicUIManager.Instance.GetHelpObject ("finger_lock_fanye");

		finger_gift_button = DynamicUIManager.Instance.GetHelpObject ("finger_gift_button");
		finger_gift_1 = DynamicUIManager.Instance.GetHelpObject ("finger_gift_1");

		finger_small_game_button = DynamicUIManager.Instance.GetHelpObject ("finger_small_game_button");
		finger_small_game_start_1 = DynamicUIManager.Instance.GetHelpObject ("finger_small_game_start_1");

		finger_head = DynamicUIManager.Instance.GetHelpObject ("finger_head");
		finger_interactive_button = DynamicUIManager.Instance.GetHelpObject ("finger_interactive_button");

		finger_feed_button = DynamicUIManager.Instance.GetHelpObject ("finger_feed_button");
		finger_feed_1 = DynamicUIManager.Instance.GetHelpObject ("finger_feed_1");

		finger_quick_finish_date = DynamicUIManager.Instance.GetHelpObject ("finger_quick_finish_date");
		finger_quick_unlock = DynamicUIManager.Instance.GetHelpObject ("finger_quick_unlock");
		finger_video_14 = DynamicUIManager.Instance.GetHelpObject ("finger_video_14");

        finger_ranking_button = DynamicUIManager.Instance.GetHelpObject("finger_ranking_button");

		finger_date_panel_close_button = DynamicUIManager.Instance.GetHelpObject ("finger_date_panel_close_button");
		finger_lock_close_button = DynamicUIManager.Instance.GetHelpObject ("finger_lock_close_button");
		finger_video_8 = DynamicUIManager.Instance.GetHelpObject ("finger_video_8");
		finger_store_close_button = DynamicUIManager.Instance.GetHelpObject ("finger_store_close_button");

		finger_function_button = DynamicUIManager.Instance.GetHelpObject ("finger_function_button");
		finger_order_button = DynamicUIManager.Instance.GetHelpObject ("finger_order_button");
		finger_order_back_button = DynamicUIManager.Instance.GetHelpObject ("finger_order_back_button");

        finger_gold_little_button = DynamicUIManager.Instance.GetHelpObject ("finger_gold_little_button");
        finger_action_value_little_button = DynamicUIManager.Instance.GetHelpObject ("finger_action_value_little_button");
	}

	/// <summary>
	/// Refreshes only when the HelpPanel prefab is loaded, so UIManager.Instance.HelpPanel is
	/// touched only then.
	/// </summary>
	public static void SafelySetAllOuterObject()
	{
		if (DynamicUIManager.Instance.IsPrefabLoaded ("HelpPanel")) {
			UIManager.Instance.HelpPanel.SetAllOuterObject ();
		}
	}
}
