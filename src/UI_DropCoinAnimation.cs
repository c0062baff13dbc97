/*
 * Plays a coin drop sequence and then a water effect. StartAnim shows the first coin and arms
 * Update, which moves to the next coin every DropFrameTime seconds and keeps only the current coin
 * visible. After the last step it hides every coin, starts the water animation and calls
 * onDropFinish_. onFinishWater_ runs later, when the water animation ends. The coin textures are
 * read from the grid's sorted children on the first StartAnim, so the grid must be filled by then.
 */
using UnityEngine;

public class UI_DropCoinAnimation : MonoBehaviour
{

    public const float DropFrameTime = .22f;
    // 金币组
    public UIGrid grid_;
    // 水面浮现特效
    public UITextureAnimation waterTexAnim_;

    private UITexture[] coinTextureArray_;
    private float dropElapsed_ = 0;
    private int curIndex_ = 0;
    private bool isAnimating_ = false;

    public OnDropFinishDelegate onDropFinish_;
    public OnFinishDelegate onFinishWater_;

    void Awake()
    {
        // Gives this water texture its own copy of the material, so changes made to it here do not
        // reach other widgets that share the original.
        Material newMat = Instantiate(waterTexAnim_.uiTexture.material) as Material;
        waterTexAnim_.uiTexture.material = newMat;
    }

    // 由委托内部调用
    public void StartAnim()
    {
        EnsureAssignTextureArray();

        // Reset also clears isAnimating_, so it has to run before the flag is set below. Calling
        // StartAnim during a run restarts it from coin 0.
        Reset();

        coinTextureArray_[curIndex_].gameObject.SetActive(true);

        isAnimating_ = true;
    }

    private void EnsureAssignTextureArray()
    {
        if (coinTextureArray_ == null)
        {
            // The array is built once and kept, so children added to the grid later are never
            // picked up.
            coinTextureArray_ = new UITexture[grid_.sortedChild_.Length];
            for (int i = 0; i < grid_.sortedChild_.Length; ++i)
            {
                coinTextureArray_[i] = grid_.sortedChild_[i].GetComponent<UITexture>();
            }
        }
    }

    void Reset()
    {
        dropElapsed_ = 0;
        curIndex_ = 0;
        isAnimating_ = false;
    }

    void Update()
    {
        if (!isAnimating_)
        {
            return;
        }

        dropElapsed_ += Time.deltaTime;
        // Steps are timed from the start, not from the previous step. With 3 coins, coins 1 and 2
        // appear at 0.22s and 0.44s. At 0.66s the index becomes 3, so no coin matches and all are
        // hidden. The water starts at 0.88s. At most one step happens per frame.
        if (dropElapsed_ >= (curIndex_ + 1) * DropFrameTime)
        {
            if (curIndex_ >= coinTextureArray_.Length)
            {
                isAnimating_ = false;

                HideAllCoin();

                // The finish callback is assigned before Play so that it is in place when the
                // water animation ends.
                waterTexAnim_.OnFinish = OnWaterFinish;
                waterTexAnim_.Play();

                if (onDropFinish_ != null)
                {
                    onDropFinish_();
                }
            }
            else
            {
                ++curIndex_;

                HideAllCoinExceptThisIndex(curIndex_);
            }
        }
    }

    void HideAllCoin()
    {
        for (int i = 0; i < coinTextureArray_.Length; ++i)
        {
            coinTextureArray_[i].gameObject.SetActive(false);
        }
    }

    void HideAllCoinExceptThisIndex(int idx)
    {
        for (int i = 0; i < coinTextureArray_.Length; ++i)
        {
            if (i != idx)
            {
                coinTextureArray_[i].gameObject.SetActive(false);
            }
            else
            {
                coinTextureArray_[i].gameObject.SetActive(true);
            }
        }
    }

    void OnWaterFinish()
    {
        if (onFinishWater_ != null)
        {
            onFinishWater_();
        }
    }


    public delegate void OnDropFinishDelegate();
    public delegate void OnFinishDelegate();
}
