/*
 * Pages through a row of tabs spaced cellWidth apart by moving two cameras, and scrolls the
 * current tab up and down with finger drags and swipes. FingerGestures events end either in a
 * horizontal page turn through DragRoll or in vertical camera movement kept inside the bounds of
 * the current tab's first child. Update then applies any leftover swipe momentum. cam_1 shows the
 * current page while cam_2 stays one full strip width away, so a roll past either end lands on
 * cam_2, and OnRollFinish then swaps the cameras and wraps curIndex_. isRolling_1 and isRolling_2
 * block new gestures and rolls until both camera tweens have reported back.
 */
using UnityEngine;

public class RollTab : MonoBehaviour
{
	public const float rollTime = 0.5f;

	public Camera cam_1;
	public Camera cam_2;
	public UIGrid tabGrid;
	public RollTabIndexBar rollTabIndexBar;
	public GameObject notifyObj;
	public bool isLittleThanScreen = false;
	
	private int curIndex_ = 0;
	
	private int itemNum_;
	private float itemWidth_;
	
	private bool isRolling_1 = false;
	private bool isRolling_2 = false;
	
	private bool isEnableRoll = true;
	
	public bool EnableRoll{
		set{isEnableRoll = value;}
		get{return isEnableRoll;}
	}
	
	/// <summary>
	/// Show and Hide work as a pair: Show turns off touch-screen operation and makes LockEventQueue
	/// delay events while this object is active, and Hide restores both.
	/// </summary>
	public void Show(){
		//关闭触屏控制
		UIManager.Instance.uiTouchScreenManager.EnableOperate = false;
		
		//开启延迟事件队列
		LockEventQueue.Instance.WillDelay = true;
		
		this.gameObject.SetActive(true);
	}
	public void Hide(){
		//开启触屏控制
		UIManager.Instance.uiTouchScreenManager.EnableOperate = true;
		
		//关闭延迟事件队列
		LockEventQueue.Instance.WillDelay = false;
		
		this.gameObject.SetActive(false);
	}
	
	//垂直滚动功能
	public bool allowUpAndDownDrag_ = false;
	private float verticalScroll = 0f;
	public Vector2 verticalScale = new Vector2(0, 1);
	Vector2 verticalMomentum = Vector2.zero;
	
	CameraConstrain cameraConstrain_ = new CameraConstrain();
	
	/// <summary>
	/// The handlers are static FingerGestures events, so OnDisable must remove the same four
	/// handlers or they would keep calling this component while it is disabled.
	/// </summary>
	void OnEnable()
	{
		FingerGestures.OnFingerDown += FingerGestures_OnFingerDragBegin;
		FingerGestures.OnFingerMove += FingerGestures_OnFingerDragMove;
		FingerGestures.OnFingerUp += FingerGestures_OnFingerDragEnd;
		FingerGestures.OnFingerSwipe += FingerGestures_OnFingerSwipe;
	}
	
	void OnDisable()
	{
		FingerGestures.OnFingerDown -= FingerGestures_OnFingerDragBegin;
		FingerGestures.OnFingerMove -= FingerGestures_OnFingerDragMove;
		FingerGestures.OnFingerUp -= FingerGestures_OnFingerDragEnd;
		FingerGestures.OnFingerSwipe -= FingerGestures_OnFingerSwipe;
	}
	
	/// <summary>
	/// dragFingerIndex_ is -1 when no drag is tracked; only moves and releases from the finger that
	/// started the drag are handled.
	/// </summary>
	int dragFingerIndex_ = -1;
	Vector2 lastFingerPos_ = Vector2.zero;
	
	bool hasDrag_ = false;
	Vector3 fingerStartPos_;

	/// <summary>
	/// Touches that begin while a roll is tweening record no finger. The vertical bounds are
	/// computed once here from the current tab's first child.
	/// </summary>
	void FingerGestures_OnFingerDragBegin (int fingerIndex, Vector2 fingerPos)
	{
		if(!isEnableRoll)return;
		if(isRolling_1 || isRolling_2)return;
				
		lastFingerPos_ = fingerPos;

		dragFingerIndex_ = fingerIndex;
		
		fingerStartPos_ = fingerPos;
		
		if(allowUpAndDownDrag_)
		{
			cameraConstrain_.CalculateBounds(tabGrid.sortedChild_[curIndex_].GetChild(0));
		}
		
		// Clearing outOfTime_ lets a swipe on this new touch add momentum again.
		outOfTime_ = false;
	}
	
	void FingerGestures_OnFingerDragMove (int fingerIndex, Vector2 fingerPos)
	{
		if(!isEnableRoll)return;
		if(fingerIndex == dragFingerIndex_)
		{
			// hasDrag_ records that the finger actually moved, and DragEnd requires it before
			// judging a page turn.
			hasDrag_ = true;
			
			Vector2 delta = fingerPos - lastFingerPos_;

			if(allowUpAndDownDrag_)
			{
				if(Mathf.Approximately(delta.x, 0))
				{
					DragVertical(delta);
				}
				else
				{
					DragVertical(delta);
				}
			}
			
			lastFingerPos_ = fingerPos;
		}
	}
	

	void FingerGestures_OnFingerDragEnd (int fingerIndex, Vector2 fingerPos, float timeHeldDown)
	{
		if(!isEnableRoll)return;
		if (hasDrag_ && fingerIndex == dragFingerIndex_)
		{
			hasDrag_ = false;
			dragFingerIndex_ = -1;
			
			float xOffset = fingerPos.x - fingerStartPos_.x;
			float yOffset = fingerPos.y - fingerStartPos_.y;

			// A release counts as a page turn when vertical travel is about zero or under 0.75 of
			// horizontal travel. For example, x 200 and y 100 gives 0.5 and turns the page, while
			// x 100 and y 100 gives 1 and scrolls vertically instead.
			bool pageTurn = false;

			if (Mathf.Approximately(yOffset, 0))
			{
				pageTurn = true;
			}
			else if (!Mathf.Approximately(xOffset, 0))
			{
				float xOffsetAbs = Mathf.Abs(xOffset);
				float yOffsetAbs = Mathf.Abs(yOffset);
				if (yOffsetAbs / xOffsetAbs < 0.75f)
				{
					pageTurn = true;
				}
			}
			
			if (pageTurn)
			{
				//强制复位，与回弹脚本冲突
				SpringPosition sp = cam_1.GetComponent<SpringPosition>();
				if(sp != null)
					sp.enabled = false;

				// Zeroing y and z on both cameras makes the next page start at its vertical
				// origin.
				Vector3 localPos = cam_1.transform.localPosition;
				cam_1.transform.localPosition = new Vector3(localPos.x, 0, 0);
				
				localPos = cam_2.transform.localPosition;
				cam_2.transform.localPosition = new Vector3(localPos.x, 0, 0);
				
				// A rightward release (positive xOffset) calls DragRoll(true), which goes to the
				// previous page; a leftward release goes to the next page.
				if(xOffset > 0)
				{
					DragRoll(true);
				}
				else
				{
					DragRoll(false);
				}

				verticalMomentum = Vector2.zero;
			}
			else
			{
				if(allowUpAndDownDrag_)
				{
					cameraConstrain_.ConstrainToBounds(tabGrid.sortedChild_[curIndex_].GetChild(0), cam_1);
					// A press held longer than 0.3 s drops momentum and sets outOfTime_, so
					// OnFingerSwipe ignores swipes until the next finger down.
					if (timeHeldDown > 0.3f)
					{
						verticalMomentum = Vector2.zero;
						outOfTime_ = true;
					}
					// The slide sound plays only when vertical travel exceeds 10 pixels.
					if (Mathf.Abs(yOffset) > 10)
						UIManager.Instance.PlayOneShot(UIManager.Instance.audioReferenceList_.hua_dong);
				}
			}
		}
	}
	
	bool outOfTime_ = false;

	void FingerGestures_OnFingerSwipe (int fingerIndex, Vector2 startPos, FingerGestures.SwipeDirection direction, float velocity)
	{
		if(!isEnableRoll)return;
		// A fling mid-roll would scroll a page index that OnRollFinish has not yet wrapped.
		if(isRolling_1 || isRolling_2)return;
		if (velocity < 1000) return;
		
		if (outOfTime_) return;
		
		// Strength is velocity / 10000, clamped to 0..1 and scaled by screen height. A 5000 swipe
		// on an 800-pixel-high screen gives 0.5 * 800 = 400 pixels. Up swipes give negative y and
		// down swipes positive y; any other direction adds nothing.
		float strengthX = velocity / 10000;
		strengthX = Mathf.Clamp(strengthX, 0f, 1f);
		float pixelsForFullSwipe = strengthX * Screen.height / 1;
		
		
		Vector2 momentum = Vector2.zero;
		if(direction == FingerGestures.SwipeDirection.Up)
		{
			momentum = new Vector2(0f, -pixelsForFullSwipe);
		}
		else if(direction == FingerGestures.SwipeDirection.Down)
		{
			momentum = new Vector2(0f, pixelsForFullSwipe);
		}

		// Lerping by 0.67 toward momentum * 0.8 adds 0.536 of the new push to whatever is left
		// over, so a 400 swipe adds 214.4 and repeated swipes pile up.
		verticalMomentum = Vector2.Lerp(verticalMomentum, verticalMomentum + momentum * 0.8f, 0.67f);
	}
	
	public void DragVertical(Vector2 delta)
	{
		// With the default verticalScale (0, 1), x is dropped and the camera moves opposite the
		// finger in y, then is clamped into the current tab's bounds.
		Vector2 movement = Vector2.Scale(delta, -verticalScale);
		
		cam_1.transform.localPosition += (Vector3)movement;
		cameraConstrain_.ConstrainToBounds(tabGrid.sortedChild_[curIndex_].GetChild(0), cam_1);
	}
	
	void Awake()
	{
		curIndex_ = 0;
		// itemNum_ is cached here, and RefreshItemNum must be called after tabs are added or
		// removed or OnRollFinish wraps with a stale count.
		itemNum_ = tabGrid.transform.childCount;
		itemWidth_ = tabGrid.cellWidth;
	}

	void Start()
	{
		if(rollTabIndexBar != null)
		{
			rollTabIndexBar.CurIndex = curIndex_;
		}
	}

	public void RefreshItemNum()
	{
		itemNum_ = tabGrid.transform.childCount;
	}

	private void DragRoll(bool direction)
	{
		if(isRolling_1 || isRolling_2)
			return;
		
		// Each flag is cleared by its own tween callback, so OnRollFinish runs once, after the
		// later of the two tweens.
		isRolling_1 = true;
		isRolling_2 = true;
		
		//新手拖动
		if(HelpManager.Instance.is_finger_lock_fanye_)
		{
			UIManager.Instance.LockPanel.canHide_ = true;
			
			HelpManager.Instance.is_finger_lock_fanye_ = false;
			HelpManager.Instance.NextContent();
			
			HelpUtil.SetActiveSafe(UIManager.Instance.HelpPanel.finger_lock_fanye, false);
		}
		
		#region 设置Position Tween
		// curIndex_ may briefly become -1 or itemNum_; OnRollFinish wraps it.
		if(direction == false)
		{
			curIndex_++;
		}
		else if(direction == true)
		{
			curIndex_--;
		}
		
		Vector3 targetPos = new Vector3((curIndex_) * itemWidth_, 0, 0);
		TweenPosition tp_1 = UITweener.Begin<TweenPosition>(cam_1.gameObject, rollTime);
		tp_1.from = cam_1.transform.localPosition;
		tp_1.to = targetPos;
		tp_1.eventReceiver = this.gameObject;
		// The tweens call OnRoll_1 and OnRoll_2 by name on this GameObject, so renaming those
		// methods stops rolls from finishing.
		tp_1.callWhenFinished = "OnRoll_1";

		// cam_2 moves one width in the same direction as cam_1. With 3 tabs of width 100, rolling
		// forward from page 2 sends cam_1 to 300 while cam_2 goes from -100 to 0, the slot of page
		// 0.
		Vector3 startPos_2 = cam_2.transform.localPosition;
		if(direction == false)
		{
			startPos_2.x += itemWidth_;
		}
		else if(direction == true)
		{
			startPos_2.x -= itemWidth_;
		}

		TweenPosition tp_2 = UITweener.Begin<TweenPosition>(cam_2.gameObject, rollTime);
		tp_2.from = cam_2.transform.localPosition;
		tp_2.to = startPos_2;
		tp_2.eventReceiver = this.gameObject;
		tp_2.callWhenFinished = "OnRoll_2";
		#endregion
		
		UIManager.Instance.PlayOneShot(UIManager.Instance.audioReferenceList_.fan_ye);
	}
	
	//show相机停止拖动
	void OnRoll_1()
	{
		isRolling_1 = false;
		if(!isRolling_1 && !isRolling_2) 
		{
			OnRollFinish();
		}
	}
	
	//hide相机停止拖动
	void OnRoll_2()
	{
		isRolling_2 = false;
		if(!isRolling_1 && !isRolling_2)
		{
			OnRollFinish();
		}
	}
	
	void OnRollFinish()
	{
		LConsole.Log("OnRollFinish, curIndex_ : " + curIndex_ + ", itemNum_ : " + itemNum_);
		// Past either end, cam_2 now shows the wrapped page, so the cameras swap roles. In the
		// example, the camera at 0 becomes cam_1, and the old one left at 300 is already where
		// cam_2 belongs for page 0.
		if(curIndex_ >= itemNum_ || curIndex_ < 0)
		{
			LConsole.Log("SwapCamera");
			SwapCamera();
		}
		
		// This check runs before the wrap, so it fires only when page 0 or the last page was
		// reached without crossing an end, and it moves cam_2 to that page's wrap point.
		if(curIndex_ == 0 || curIndex_ == itemNum_ - 1)
		{
			LConsole.Log("AdjustCam_2");
			AdjustCam_2();
		}
		
		if(curIndex_ >= itemNum_)
		{
			curIndex_ = 0;
		}
		else if(curIndex_ < 0)
		{
			curIndex_ = itemNum_ - 1;
		}
			

		if(rollTabIndexBar != null)
		{
			rollTabIndexBar.CurIndex = curIndex_;
		}
		
		if(notifyObj != null)
		{
			// notifyObj receives the wrapped index, and a missing receiver is not an error.
			notifyObj.SendMessage("OnRollTabRollFinish", curIndex_, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public void PlaceCamera_()
	{
		// Sets the starting layout: cam_1 at the origin on page 0 and cam_2 one strip width to the
		// right, plus half a screen width when isLittleThanScreen is set.
		int count = tabGrid.transform.childCount;
		float itemWidth = tabGrid.cellWidth;
		
		cam_1.transform.localPosition = Vector3.zero;
		if(isLittleThanScreen == false)
		{
			cam_2.transform.localPosition = new Vector3(count * itemWidth, 0, 0);
		}
		else
		{
			cam_2.transform.localPosition = new Vector3(count * itemWidth + Screen.width/2, 0, 0);
		}
		
	}

	private void SwapCamera()
	{
		Camera tmpCam = cam_2;
		cam_2 = cam_1;
		cam_1 = tmpCam;
	}

	/// <summary>
	/// cam_2 goes itemNum_ widths right of page 0, or one width left of page 0 when on the last
	/// page, ready for the next roll across the end.
	/// </summary>
	private void AdjustCam_2()
	{
		if(curIndex_ == 0)
		{
			cam_2.transform.localPosition = new Vector3(itemNum_ * itemWidth_, 0, 0);
		}
		else if(curIndex_ == itemNum_ - 1)
		{
			cam_2.transform.localPosition = new Vector3(-itemWidth_, 0, 0);
		}
	}

	/// <summary>
	/// Jumps to pageIndex without a tween and places cam_2 by the same rule as AdjustCam_2. It then
	/// runs OnRollFinish to update the index bar and notifyObj.
	/// </summary>
	public void SetPage(int pageIndex)
	{
		curIndex_ = pageIndex;
		Vector3 pos = new Vector3(pageIndex * itemWidth_, 0, 0);
		cam_1.transform.localPosition = pos;
		
		if(curIndex_ == itemNum_ - 1)
		{
			cam_2.transform.localPosition = new Vector3(-itemWidth_, 0, 0);
		}
		else
		{
			cam_2.transform.localPosition = new Vector3((itemNum_ + pageIndex) * itemWidth_, 0, 0);
		}
		
		
		OnRollFinish();

		// Only on the object named "InteractiveRollTab" are the gold and action-value shortage
		// flags consumed. Help event 44 or 45 is then shown if it is unfinished and the player has
		// heart level 3 or more and at least 10 diamonds.
		if(this.gameObject.name == "InteractiveRollTab")
		{
			if(UIManager.Instance.IsGoldNotEnough_)
			{
				UIManager.Instance.IsGoldNotEnough_ = false;
				
				if(!HelpManager.Instance.IsEventFinish(44))
				{
					if(Player.Instance.heartLevel_.Value >= 3 && Player.Instance.diamondValue_.Value >= 10)
					{
						HelpManager.Instance.ShowEvent_44();
					}
				}
			}
			
			if(UIManager.Instance.IsActionValueNotEnough_)
			{
				UIManager.Instance.IsActionValueNotEnough_ = false;
				
				if(!HelpManager.Instance.IsEventFinish(45))
				{
					if(Player.Instance.heartLevel_.Value >= 3 && Player.Instance.diamondValue_.Value >= 10)
					{
						HelpManager.Instance.ShowEvent_45();
					}
				}
			}
		}
	}
	
	void Update()
	{
		float dt = Time.deltaTime;
		
		// While a drag is in progress, the spring is switched off every frame so it does not move
		// cam_1 as the finger does.
		if(hasDrag_)
		{
			//拖动时重置回弹距离
			verticalScroll = 0f;
		
			//强制复位，与回弹脚本冲突
			SpringPosition sp = cam_1.GetComponent<SpringPosition>();
			if(sp != null)
				sp.enabled = false;
		}
		else
		{
			if(allowUpAndDownDrag_)
			{
				verticalMomentum += verticalScale * (verticalScroll * 20f);
				verticalScroll = NGUIMath.SpringLerp(verticalScroll, 0f, 20f, dt);

				// With no drag, SpringDampen shrinks the momentum each frame and returns the step
				// that moves cam_1; below a magnitude of 0.01 scrolling stops.
				if (verticalMomentum.magnitude > 0.01f)
				{
					Vector3 v = NGUIMath.SpringDampen(ref verticalMomentum, 12f, dt);
					cam_1.transform.localPosition += v;
						
					if(cameraConstrain_.ConstrainToBounds(tabGrid.sortedChild_[curIndex_].GetChild(0), cam_1) == false)
					{
						SpringPosition sp = cam_1.GetComponent<SpringPosition>();
						if(sp != null)
							sp.enabled = false;
					}
				}
				else
				{
					verticalScroll = 0f;
				}
			}
		}
	}
	
	/// <summary>
	/// RollToLeft goes to the next page and RollToRight to the previous, both through the same
	/// DragRoll path as a finger release.
	/// </summary>
	private void RollToLeft()
	{
		DragRoll(false);
	}
	
	private void RollToRight()
	{
		DragRoll(true);
	}
}
