// Stand-in for iTween (pixelplacement): RotateAdd and StopByName. The tween is a component on the target
// that turns it by "amount" degrees over "time" seconds (or amount / "speed") on the frame clock, eased,
// then sends "oncomplete" (with "oncompleteparams") to "oncompletetarget" (default: the target).
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeOutExpo, easeOutCubic }
	public enum LoopType { none }

	string name_;
	Vector3 amount_;
	float time_ = 1f;
	EaseType easeType_ = EaseType.easeOutExpo;
	string onComplete_;
	GameObject onCompleteTarget_;
	object onCompleteParams_;
	Vector3 start_;
	float elapsed_;
	bool started_;

	public static void RotateAdd(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.name_ = args["name"] as string;
		tween.amount_ = (Vector3)args["amount"];
		if (args.Contains("time"))
			tween.time_ = Convert.ToSingle(args["time"]);
		else if (args.Contains("speed"))
			tween.time_ = tween.amount_.magnitude / Convert.ToSingle(args["speed"]);
		if (args.Contains("easetype"))
			tween.easeType_ = (EaseType)args["easetype"];
		tween.onComplete_ = args["oncomplete"] as string;
		tween.onCompleteTarget_ = (args["oncompletetarget"] as GameObject) ?? target;
		tween.onCompleteParams_ = args["oncompleteparams"];
	}

	public static void StopByName(GameObject target, string name)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			if (tween.name_ == name)
			{
				tween.enabled = false;
				Destroy(tween);
			}
		}
	}

	void Update()
	{
		if (!started_)
		{
			started_ = true;
			start_ = transform.localEulerAngles;
		}
		elapsed_ += Time.deltaTime;
		float t = time_ > 0f ? Mathf.Clamp01(elapsed_ / time_) : 1f;
		float eased = easeType_ == EaseType.easeOutCubic ? 1f - (1f - t) * (1f - t) * (1f - t) : (t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t));
		transform.localEulerAngles = start_ + amount_ * eased;
		if (t < 1f)
			return;
		enabled = false;
		Destroy(this);
		if (!string.IsNullOrEmpty(onComplete_))
			onCompleteTarget_.SendMessage(onComplete_, onCompleteParams_, SendMessageOptions.DontRequireReceiver);
	}
}
