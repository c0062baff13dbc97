using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of the game's panels. Show activates the panel (fading it in) and pushes it on the back
/// stack that MainGame's back key pops; Hide deactivates it and takes it off the stack.
/// </summary>
public class UI_PanelBase : MonoBehaviour
{
	// 返回键的面板栈，最上面的是最后一个
	public static List<GameObject> _panelStack_ = new List<GameObject>();

	// Hide does nothing while false (tutorial steps keep a panel open this way).
	[HideInInspector]
	public bool canHide_ = true;

	// Show pushes the panel on the back stack unless false.
	[HideInInspector]
	public bool _willAddToPanelStack_ = true;

	// Show and Hide turn LockEventQueue's delay on and off unless false.
	[HideInInspector]
	public bool set_WillDelay_ = true;

	public virtual void Show()
	{
		Show(true);
	}

	public virtual void Show(bool fade)
	{
		gameObject.SetActive(true);
		if(fade)
		{
			FadeIn(gameObject);
		}

		if(_willAddToPanelStack_)
		{
			PushInPanelStack(gameObject);
		}

		// 面板打开时，解锁事件延迟显示
		if(set_WillDelay_)
		{
			LockEventQueue.Instance.WillDelay = true;
		}
	}

	public virtual void Hide()
	{
		if(!canHide_)
		{
			return;
		}

		gameObject.SetActive(false);
		_panelStack_.Remove(gameObject);

		if(set_WillDelay_)
		{
			LockEventQueue.Instance.WillDelay = false;
		}
	}

	public void FadeIn(GameObject obj)
	{
		Panel_FadeEffect.FadeIn(obj);
	}

	/// <summary>
	/// Puts the object on top of the back stack; an object already in it moves to the top.
	/// </summary>
	public static void PushInPanelStack(GameObject panelObj)
	{
		_panelStack_.Remove(panelObj);
		_panelStack_.Add(panelObj);
	}
}
