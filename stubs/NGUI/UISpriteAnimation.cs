// Stand-in for NGUI 2.x UISpriteAnimation with this game's additions (Play, PlayerOnce_, hideOnFinish_,
// OnFinish_). The atlas is not here, so a clip is FrameCount frames; Play runs them at framesPerSecond on
// the frame clock. A clip played once stops at its end, calls OnFinish_ and, with hideOnFinish_, hides its
// object; otherwise it loops.
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	public const int FrameCount = 8;

	public int framesPerSecond = 30;
	public bool PlayerOnce_ = true;
	public bool hideOnFinish_;
	public System.Action OnFinish_;

	int frame_;
	float delta_;
	bool playing_;

	public void Play()
	{
		frame_ = 0;
		delta_ = 0f;
		playing_ = true;
	}

	void Update()
	{
		if (!playing_ || framesPerSecond <= 0)
			return;
		float rate = 1f / framesPerSecond;
		delta_ += Time.deltaTime;
		while (playing_ && delta_ >= rate)
		{
			delta_ -= rate;
			if (++frame_ < FrameCount)
				continue;
			frame_ = 0;
			if (!PlayerOnce_)
				continue;
			playing_ = false;
			if (OnFinish_ != null)
				OnFinish_();
			if (hideOnFinish_)
				gameObject.SetActive(false);
		}
	}
}
