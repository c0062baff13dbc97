using UnityEngine;
using AnimationOrTween;

namespace  AnimationOrTween  
{

	public enum Trigger
	{
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
	}
	
	public enum EnableCondition
	{
		DoNothing,
		EnableThenPlay,
	}
	
	/// <summary>
	/// When to disable the object that the UIPlayAnimation is attached to.
	/// </summary>
	
	public enum DisableCondition
	{
		/// <summary>
		/// The signed values match Direction: -1 goes with reverse, 1 with forward, and 0 with
		/// neither.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
	
	/// <summary>
	/// Which direction to play the animation in.
	/// </summary>
	
	public enum Direction
	{
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
} 
