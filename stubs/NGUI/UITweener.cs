// Stand-in for NGUI 2.x tweens (UITweener, TweenScale, TweenColor, TweenPosition) and SpringPosition. A tween
// moves its value from `from` to `to` over `duration` on the frame clock (Time.deltaTime), then stops and
// sends callWhenFinished to eventReceiver. As in the NGUI 2.x this game was built with, Begin keeps the
// tween's eventReceiver and callWhenFinished (the game relies on receivers set in its prefabs).
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseInOut }

	public Method method = Method.Linear;
	public float duration = 1f;
	public string callWhenFinished;

	// A property, so the engine stand-in does not take it for a scene reference to fill.
	public GameObject eventReceiver { get; set; }

	float mFactor;

	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
			comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.enabled = true;
		return comp;
	}

	void Update()
	{
		mFactor = duration > 0f ? Mathf.Clamp01(mFactor + Time.deltaTime / duration) : 1f;
		Sample(mFactor);
		if (mFactor < 1f)
			return;
		// Disabled before the message, so a receiver may Begin this tween again.
		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
	}

	protected void Sample(float factor)
	{
		if (method == Method.EaseInOut)
			factor -= Mathf.Sin(factor * 2f * Mathf.PI) / (2f * Mathf.PI);
		OnUpdate(factor);
	}

	protected abstract void OnUpdate(float factor);
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor)
	{
		transform.localScale = from * (1f - factor) + to * factor;
	}

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = UITweener.Begin<TweenScale>(go, duration);
		comp.from = go.transform.localScale;
		comp.to = scale;
		if (duration <= 0f)
		{
			comp.Sample(1f);
			comp.enabled = false;
		}
		return comp;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		transform.localPosition = from * (1f - factor) + to * factor;
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
			widget.color = Color.Lerp(from, to, factor);
	}
}

// Springs its object to target: each frame it covers a share of the way set by strength, and stops there.
public class SpringPosition : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10f;
	public bool worldSpace;
	public bool ignoreTimeScale;	// The frame clock has no time scale here.

	float mThreshold;

	public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPosition sp = go.GetComponent<SpringPosition>();
		if (sp == null)
			sp = go.AddComponent<SpringPosition>();
		sp.target = pos;
		sp.strength = strength;
		if (!sp.enabled)
		{
			sp.mThreshold = 0f;
			sp.enabled = true;
		}
		return sp;
	}

	void Update()
	{
		Vector3 pos = worldSpace ? transform.position : transform.localPosition;
		if (mThreshold == 0f)
			mThreshold = (target - pos).magnitude * 0.001f;
		pos = Vector3.Lerp(pos, target, NGUIMath.SpringLerp(0f, 1f, strength, Time.deltaTime));
		bool arrived = mThreshold >= (target - pos).magnitude;
		if (arrived)
		{
			pos = target;
			enabled = false;
		}
		if (worldSpace)
			transform.position = pos;
		else
			transform.localPosition = pos;
	}
}
