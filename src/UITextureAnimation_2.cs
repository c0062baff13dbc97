/*
 * Plays textureArray first and later rounds from textureArray_2, drawing each frame on uiTexture
 * for frameTime_ seconds. Play restarts from textureArray, and Update advances time for SetFrame.
 * OnFinish fires when the first round ends, not when playback stops.
 */
using UnityEngine;
public class UITextureAnimation_2 : MonoBehaviour 
{
    public UITexture uiTexture;
    public Texture2D[] textureArray;
    public Texture2D[] textureArray_2;
    Texture2D[] curTexArray;

	public float frameTime_ = 0.5f;
	
	bool running_ = false;
	
	int currentIndex_ = 0;
	
	float elapsedTime_ = 0;

    [HideInInspector]
    public bool loop_ = false;
    bool isFirstRound_ = true;

    public delegate void OnFinishDelegate();
    public OnFinishDelegate OnFinish;

	public void Play()
	{
        gameObject.SetActive(true);
		running_ = true;
		elapsedTime_ = 0;
        curTexArray = textureArray;
		SetFrame();
	}

	void Update()
	{
		if (!running_)
			return;
		
		elapsedTime_ += Time.deltaTime;	
		SetFrame();
	}

	
	void SetFrame()
	{
        float totalTime = curTexArray.Length * frameTime_;
		float normalizedTime = elapsedTime_ / totalTime;

		if (normalizedTime > 1f)
		{
            // The first overrun only calls OnFinish and keeps the elapsed time, so the next Update
            // overruns again and takes the else branch. Without looping it stops and hides; with
            // looping it restarts on textureArray_2. Play never resets isFirstRound_, so a later
            // Play skips the OnFinish step.
            if (isFirstRound_)
            {
                isFirstRound_ = false;
                if (OnFinish != null)
                {
                    OnFinish();
                }
            }
            else
            {
                if (!loop_)
                {
                    running_ = false;
                    gameObject.SetActive(false);
                    return;
                }
                else
                {
                    elapsedTime_ = 0;
                    curTexArray = textureArray_2;
                }
            }

		}
		
		currentIndex_ = Mathf.FloorToInt(normalizedTime * curTexArray.Length);
		currentIndex_ = Mathf.Clamp(currentIndex_, 0, curTexArray.Length - 1);

		uiTexture.material.mainTexture = curTexArray[currentIndex_];

	}
}
