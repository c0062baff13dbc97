/*
 * Plays textureArray on uiTexture, showing each texture for frameTime_ seconds. Play activates the
 * object and draws the first frame. After that, Update adds the frame time and SetFrame picks the
 * texture. A run that is not looping deactivates the object and calls OnFinish once its total time
 * has passed.
 */
using UnityEngine;

/// <summary>
/// 播放一组给定的图片，有关于图片的动画
/// </summary>
public class UITextureAnimation : MonoBehaviour
{
    public UITexture uiTexture;
    public Texture2D[] textureArray;
	
	public float frameTime_ = 0.5f;
	
	bool running_ = false;
	
	int currentIndex_ = 0;
	
	float elapsedTime_ = 0;

    [HideInInspector]
    public bool loop_ = false;

    public delegate void OnFinishDelegate();
    public OnFinishDelegate OnFinish;

	public void Play()
	{
        gameObject.SetActive(true);
		running_ = true;
		elapsedTime_ = 0;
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
		float totalTime = textureArray.Length * frameTime_;
		float normalizedTime = elapsedTime_ / totalTime;
		if (normalizedTime > 1f)
		{
		    if (!loop_)
		    {
		        running_ = false;
				gameObject.SetActive(false);
                if (OnFinish != null)
                {
                    OnFinish();
                }
		        return;
		    }
			else
			{
				elapsedTime_ = 0;
			}
		}
		
		// Example: with 4 textures at 0.5 s the run lasts 2 s, so at 1.3 s normalizedTime is 0.65
		// and the index is floor(2.6) = 2. The clamp below covers the restarting frame of a loop,
		// where normalizedTime is still above 1.
		currentIndex_ = Mathf.FloorToInt(normalizedTime * textureArray.Length);
		currentIndex_ = Mathf.Clamp(currentIndex_, 0, textureArray.Length - 1);
		
		if (uiTexture.material.mainTexture != textureArray[currentIndex_])
		{
			uiTexture.material.mainTexture = textureArray[currentIndex_];
			uiTexture.MakePixelPerfect();
		}
	}
}
