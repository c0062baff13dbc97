// Stand-in for FingerGestures 2.x (Fatal Frog / W. Ravaine): its static gesture events, in the shapes the
// game's handlers take. Nothing reads a touch screen here; the host raises the gestures (HostTap, HostDrag).
using UnityEngine;

#pragma warning disable 67	// The stationary and pinch gestures: the host neither holds a finger still nor uses two.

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

	// Host entry, not the library's: how long a host gesture keeps the finger down (seconds).
	public const float HostGestureTime = 0.1f;

	// Host entry, not the library's: one finger touches pos and lifts: down, up, then a single tap.
	public static void HostTap(Vector2 pos)
	{
		if (OnFingerDown != null) OnFingerDown(0, pos);
		if (OnFingerUp != null) OnFingerUp(0, pos, HostGestureTime);
		if (OnFingerTap != null) OnFingerTap(0, pos, 1);
	}

	// Host entry, not the library's: one finger presses at from, moves to to and lifts within
	// HostGestureTime: down, drag begin, move, drag move, up, drag end, then a swipe the way it moved.
	public static void HostDrag(Vector2 from, Vector2 to)
	{
		Vector2 delta = to - from;
		if (OnFingerDown != null) OnFingerDown(0, from);
		if (OnFingerDragBegin != null) OnFingerDragBegin(0, from, from);
		if (OnFingerMove != null) OnFingerMove(0, to);
		if (OnFingerDragMove != null) OnFingerDragMove(0, to, delta);
		if (OnFingerUp != null) OnFingerUp(0, to, HostGestureTime);
		if (OnFingerDragEnd != null) OnFingerDragEnd(0, to);
		SwipeDirection dir = Mathf.Abs(delta.x) > Mathf.Abs(delta.y)
			? (delta.x > 0 ? SwipeDirection.Right : SwipeDirection.Left)
			: (delta.y > 0 ? SwipeDirection.Up : SwipeDirection.Down);
		if (OnFingerSwipe != null) OnFingerSwipe(0, from, dir, delta.magnitude / HostGestureTime);
	}
}
