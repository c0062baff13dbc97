// Stand-in for MobileMovieTexture (Defiant Development's Ogg Theora player), with this game's Play(offset,
// size, loop) for a clip stored inside a pack file. Nothing is decoded: every clip is a blank movie of
// MovieLength seconds that plays on the frame clock and raises onFinished at its end (a looping one restarts).
using UnityEngine;

public class MobileMovieTexture : MonoBehaviour
{
	public delegate void OnFinished(MobileMovieTexture sender);
	public event OnFinished onFinished;

	public const float MovieLength = 1f;

	public string Path;
	public bool Loop;
	public bool pause;

	float time_;
	bool playing_;

	public bool isPlaying
	{
		get { return playing_; }
	}

	public void Play()
	{
		time_ = 0f;
		pause = false;
		playing_ = true;
	}

	public void Play(int offset, int size, bool loop)
	{
		Loop = loop;
		Play();
	}

	public void Stop()
	{
		playing_ = false;
	}

	void Update()
	{
		if (!playing_ || pause)
			return;
		time_ += Time.deltaTime;
		if (time_ < MovieLength)
			return;
		if (Loop)
		{
			time_ -= MovieLength;
			return;
		}
		playing_ = false;
		if (onFinished != null)
			onFinished(this);
	}
}
