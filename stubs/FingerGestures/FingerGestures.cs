// Stand-in for FingerGestures 2.x (Fatal Frog / W. Ravaine): its static gesture events, in the shapes the
// game's handlers take. Nothing reads a touch screen here; the host raises the gestures (HostTap, HostDrag*, HostPinch*).
using UnityEngine;

#pragma warning disable 67	// The stationary gestures: the host holds no finger still.

public static class FingerGestures
{
	public enum SwipeDirection { Right, Left, Up, Down }

	public delegate void FingerDownEventHandler(int fingerIndex, Vector2 fingerPos);
	public delegate void FingerUpEventHandler(int fingerIndex, Vector2 fingerPos, float timeHeldDown);
	public delegate void FingerMoveEventHandler(int fingerIndex, Vector2 fingerPos);
	public delegate void FingerStationaryBeginEventHandler(int fingerIndex, Vector2 fingerPos);
	public delegate void FingerStationaryEventHandler(int fingerIndex, Vector2 fingerPos, float elapsedTime);
	public delegate void FingerTapEventHandler(int fingerIndex, Vector2 fingerPos, int tapCount);
	public delegate void FingerSwipeEventHandler(int fingerIndex, Vector2 startPos, SwipeDirection direction, float velocity);
	public delegate void FingerDragBeginEventHandler(int fingerIndex, Vector2 fingerPos, Vector2 startPos);
	public delegate void FingerDragMoveEventHandler(int fingerIndex, Vector2 fingerPos, Vector2 delta);
	public delegate void FingerDragEndEventHandler(int fingerIndex, Vector2 fingerPos);
	public delegate void PinchEventHandler(Vector2 fingerPos1, Vector2 fingerPos2);
	public delegate void PinchMoveEventHandler(Vector2 fingerPos1, Vector2 fingerPos2, float delta);

	public static event FingerDownEventHandler OnFingerDown;
	public static event FingerUpEventHandler OnFingerUp;
	public static event FingerMoveEventHandler OnFingerMove;
	public static event FingerStationaryBeginEventHandler OnFingerStationaryBegin;
	public static event FingerStationaryEventHandler OnFingerStationary;
	public static event FingerStationaryEventHandler OnFingerStationaryEnd;
	public static event FingerTapEventHandler OnFingerTap;
	public static event FingerSwipeEventHandler OnFingerSwipe;
	public static event FingerDragBeginEventHandler OnFingerDragBegin;
	public static event FingerDragMoveEventHandler OnFingerDragMove;
	public static event FingerDragEndEventHandler OnFingerDragEnd;
	public static event PinchEventHandler OnPinchBegin;
	public static event PinchMoveEventHandler OnPinchMove;
	public static event PinchEventHandler OnPinchEnd;

	// Host entry, not the library's: how long a host tap keeps the finger down (seconds).
	public const float HostGestureTime = 0.1f;

	// Host entry, not the library's: one finger touches pos and lifts: down, up, then a single tap.
	public static void HostTap(Vector2 pos)
	{
		if (OnFingerDown != null) OnFingerDown(0, pos);
		if (OnFingerUp != null) OnFingerUp(0, pos, HostGestureTime);
		if (OnFingerTap != null) OnFingerTap(0, pos, 1);
	}

	static Vector2 dragStart_, dragPos_;
	static float dragTime_;

	// Host entries, not the library's: a drag over frames. The host calls HostDragBegin, runs frames
	// calling HostDragMove (the last one at the end point), then HostDragEnd: down and drag begin; move and drag move; up, drag end and
	// a swipe the way the finger went, its speed from the frame clock's time between begin and end.
	public static void HostDragBegin(Vector2 from)
	{
		dragStart_ = dragPos_ = from;
		dragTime_ = Time.time;
		if (OnFingerDown != null) OnFingerDown(0, from);
		if (OnFingerDragBegin != null) OnFingerDragBegin(0, from, from);
	}

	public static void HostDragMove(Vector2 pos)
	{
		Vector2 delta = pos - dragPos_;
		dragPos_ = pos;
		if (OnFingerMove != null) OnFingerMove(0, pos);
		if (OnFingerDragMove != null) OnFingerDragMove(0, pos, delta);
	}

	public static void HostDragEnd(Vector2 to)
	{
		float held = Time.time - dragTime_;
		Vector2 delta = to - dragStart_;
		if (OnFingerUp != null) OnFingerUp(0, to, held);
		if (OnFingerDragEnd != null) OnFingerDragEnd(0, to);
		SwipeDirection dir = Mathf.Abs(delta.x) > Mathf.Abs(delta.y)
			? (delta.x > 0 ? SwipeDirection.Right : SwipeDirection.Left)
			: (delta.y > 0 ? SwipeDirection.Up : SwipeDirection.Down);
		if (OnFingerSwipe != null) OnFingerSwipe(0, dragStart_, dir, held > 0f ? delta.magnitude / held : 0f);
	}

	static float pinchTime_;

	// Host entries, not the library's: two fingers pinch over frames. The host calls HostPinchBegin, runs
	// frames calling HostPinchMove with the change of the fingers' distance (more than 0: apart), then
	// HostPinchEnd: both down and pinch begin; pinch move; pinch end and both up.
	public static void HostPinchBegin(Vector2 pos1, Vector2 pos2)
	{
		pinchTime_ = Time.time;
		if (OnFingerDown != null) OnFingerDown(0, pos1);
		if (OnFingerDown != null) OnFingerDown(1, pos2);
		if (OnPinchBegin != null) OnPinchBegin(pos1, pos2);
	}

	public static void HostPinchMove(Vector2 pos1, Vector2 pos2, float delta)
	{
		if (OnPinchMove != null) OnPinchMove(pos1, pos2, delta);
	}

	public static void HostPinchEnd(Vector2 pos1, Vector2 pos2)
	{
		if (OnPinchEnd != null) OnPinchEnd(pos1, pos2);
		if (OnFingerUp != null) OnFingerUp(0, pos1, Time.time - pinchTime_);
		if (OnFingerUp != null) OnFingerUp(1, pos2, Time.time - pinchTime_);
	}
}
