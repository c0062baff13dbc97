/*
 * Runs a timed photo mini game in which a ball swings back and forth between pos1 and pos2, and a
 * tap freezes it and scores the shot by how close it is to the midpoint. Update calls RunGame only
 * while running_ is true, and it refreshes the score label and time slider every frame. Each tap
 * pauses play, adds points and streak bonuses, raises the speed, plays the shutter and result
 * feedback, and starts a coroutine that resumes play after a delay. When the countdown reaches
 * zero, OnTimeOut stores the score, submits it to the local ranking, works out the gold and passes
 * everything to Photo_UI's result effect. Coroutines are started by name, so StopCoroutine with
 * the same string cancels pending ones.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 主界面上的拍照小游戏玩法控制
/// </summary>
public class PhotoMain : MonoBehaviour
{
    /// <summary>
    /// 拍照玩法的最大得分值
    /// 说明：任何情况下，拍照玩法的得分都不应大于此值
    /// </summary>
    public const int MaxPhotoScore = 3000;

    /// <summary>
    /// 键盘运动的基础速度
    /// </summary>
    public PropertyCrypt<float> defaultSpeed_;

    /// <summary>
    /// 键盘每次点击拍照后，速度增加的数值
    /// </summary>
    public PropertyCrypt<float> speedInc_;

    /// <summary>
    /// 键盘运动速度上限
    /// </summary>
    public PropertyCrypt<float> maxSpeed_;

    /// <summary>
    /// 点击拍照按钮后，经过此时间，游戏自动继续
    /// </summary>
    public PropertyCrypt<float> autoResumeTime_;

    /// <summary>
    /// 每轮总时间
    /// </summary>
    public PropertyCrypt<float> totalGameTime_;

    /// <summary>
    /// 所有的提示图片
    /// 0 : Perfect
    /// 1 : Good
    /// 2 : Bad
    /// 3 : Miss
    /// </summary>
    public GameObject[] hintObjArr;

    /// <summary>
    /// 判断PERFECT，距离XXX的中间点
    /// </summary>
    public PropertyCrypt<float> perfectPos_;

    /// <summary>
    /// 判断GOOD，距离XXX的中间点
    /// </summary>
    public PropertyCrypt<float> goodPos_;

    /// <summary>
    /// 判断BAD，距离XXX的中间点
    /// </summary>
    public PropertyCrypt<float> badPos_;

    /// <summary>
    /// 判断MISS，距离XXX的中间点
    /// </summary>
    public PropertyCrypt<float> missPos_;

    /// <summary>
    /// Perfect的得分
    /// </summary>
    public PropertyCrypt<int> perfectScore_;

    /// <summary>
    /// Good的得分
    /// </summary>
    public PropertyCrypt<int> goodScore_;

    /// <summary>
    /// Bad的得分
    /// </summary>
    public PropertyCrypt<int> badScore_;

    /// <summary>
    /// Miss的得分
    /// </summary>
    public PropertyCrypt<int> missScore_;

    /// <summary>
    /// 比Good好的首次连续奖励分数
    /// </summary>
    public PropertyCrypt<int> betterThanGood_Score_1;

    /// <summary>
    /// 比Good好的再次连续奖励分数
    /// </summary>
    public PropertyCrypt<int> betterThanGood_Score_2;

    /// <summary>
    /// 比Good好的首次连续次数
    /// </summary>
    public PropertyCrypt<int> betterThanGoodCount_1;

    /// <summary>
    /// 比Good好的再次连续次数
    /// </summary>
    public PropertyCrypt<int> betterThanGoodCount_2;

    /// <summary>
    /// 是否为第1个连击
    /// </summary>
    public PropertyCrypt<bool> is_Count_1;

    /// <summary>
    /// 位置1
    /// </summary>
    public Transform pos1;
    
    /// <summary>
    /// 位置2
    /// </summary>
    public Transform pos2;

    /// <summary>
    /// 需要插值的物体
    /// </summary>
    public Transform ballTransform;

    /// <summary>
    /// Receives the chosen photo's sharp and blurred textures, and each running frame its
    /// _LerpFactor colour, whose alpha grows as the ball moves away from the midpoint.
    /// </summary>
    public Material blurMaterial;

    /// <summary>
    /// running_ gates both RunGame and tap handling; isInc_ is the ball's current direction;
    /// elapsed_ is the seconds left, counting down from totalGameTime_; speed_ is in normalised
    /// track lengths per second.
    /// </summary>
    private PropertyCrypt<bool> running_ ;
    private PropertyCrypt<bool> isInc_;
    private PropertyCrypt<float> elapsed_;
    private PropertyCrypt<float> speed_;

    /// <summary>
    /// 当前总评分
    /// </summary>
    private PropertyCrypt<int> score_;

    /// <summary>
    /// 比Good好的连续次数
    /// </summary>
    private PropertyCrypt<int> betterThanGoodCount_;

    /// <summary>
    /// 单例
    /// </summary>
    private static PhotoMain instance_ = null;
    /// <summary>
    /// Awake overwrites instance_ with no duplicate check, so the component that awoke last is the
    /// one returned.
    /// </summary>
    public static PhotoMain Instance
    {
        get
        {
            return instance_;
        }
    }

    /// <summary>
    /// 每秒种的位置计算
    /// </summary>
    private float uniformPosition_ = 0.5f;

    /// <summary>
    /// 时间时间：只播放一次
    /// </summary>
    private bool hasPlayTimeNotEnough = false;

    /// <summary>
    /// Only the alpha channel is ever written; the other channels stay at their default of zero.
    /// </summary>
    private Color lerpColor_ = new Color();

    /// <summary>
    /// 是否在开始阶段
    /// </summary>
    private bool isShowStartAnim_ = true;

    /// <summary>
    /// Used only when the girl index is 3; for any other index totalCount stays 0 and
    /// Random.Range(1, 1) yields 1.
    /// </summary>
    public int Girl2_Texture_Count_;

    private void Awake()
    {
        instance_ = this;
    }

    /// <summary>
    /// Clamps the total to MaxPhotoScore. It writes through SetValueWithoutEvent rather than Value,
    /// so this handler is not called again. Example: 2980 plus a perfect 50 gives 3030, which is
    /// stored as 3000.
    /// </summary>
    private void OnScoreChange(PropertyCrypt<int> sender, int oldValue, int newValue)
    {
        LConsole.Log("小游戏分数改变 newValue ： " + newValue);
        if (newValue > MaxPhotoScore)
        {
            score_.SetValueWithoutEvent(MaxPhotoScore);
        }
    }

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps OnFingerDown registered only while the
    /// component is enabled, so a disabled or destroyed game never receives taps.
    /// </summary>
    private void OnEnable()
    {
        AddFingerGesture();
    }

    public void AddFingerGesture()
    {
        FingerGestures.OnFingerDown += OnFingerDown;
    }

    private void OnDisable()
    {
        DeleteFingerGesture();
    }

    public void DeleteFingerGesture()
    {
        FingerGestures.OnFingerDown -= OnFingerDown;
    }

    /// <summary>
    /// Every tuning value is replaced here, so inspector values on the public fields have no
    /// effect. score_ gets its cap handler before any points can be added.
    /// </summary>
    private void Start()
    {
        betterThanGoodCount_ = new PropertyCrypt<int>(0);
        score_ = new PropertyCrypt<int>(0);
        score_.OnValueChange = OnScoreChange;

        defaultSpeed_ = new PropertyCrypt<float>(1.25f);
        // Must follow the defaultSpeed_ assignment, because speed_ copies its current value;
        // elapsed_ depends on totalGameTime_ in the same way.
        speed_ = new PropertyCrypt<float>(defaultSpeed_.Value);
        speedInc_ = new PropertyCrypt<float>(0.1f);
        maxSpeed_ = new PropertyCrypt<float>(5.0f);
        autoResumeTime_ = new PropertyCrypt<float>(1.5f);
        totalGameTime_ = new PropertyCrypt<float>(13.0f);

        // 每轮总时间
        elapsed_ = new PropertyCrypt<float>(totalGameTime_.Value);
        perfectPos_ = new PropertyCrypt<float>(0.2f);
        goodPos_ = new PropertyCrypt<float>(0.3f);
        badPos_ = new PropertyCrypt<float>(0.4f);
        missPos_ = new PropertyCrypt<float>(1.0f);
        perfectScore_ = new PropertyCrypt<int>(50);
        goodScore_ = new PropertyCrypt<int>(30);
        badScore_ = new PropertyCrypt<int>(10);
        missScore_ = new PropertyCrypt<int>(0);
        running_ = new PropertyCrypt<bool>(false);
        
        isInc_ = new PropertyCrypt<bool>(true);
        
        betterThanGood_Score_1 = new PropertyCrypt<int>(100);
        betterThanGood_Score_2 = new PropertyCrypt<int>(500);
        
        betterThanGoodCount_1 = new PropertyCrypt<int>(10);
        betterThanGoodCount_2 = new PropertyCrypt<int>(20);
        
        is_Count_1 = new PropertyCrypt<bool>(true);

        // Runs last in Start and reads Player.Instance, so the player's clothing config must
        // already exist.
        ChooseRandomTexture();
    }

    private void ChooseRandomTexture()
    {
        // The blurred texture is expected under a sibling folder with the same name plus "_blur",
        // and under the same numeric file name.
        string path = "Texture_Photo/" + Player.Instance.clothingConfig_.girlPath_.Value;
        string blurPath = path + "_blur";

        int totalCount = 0;
        if (Player.Instance.clothingConfig_.enum_girl_index_.Value == 3)
        {
            totalCount = Girl2_Texture_Count_;
        }

        // The integer Random.Range excludes its upper bound, so with Girl2_Texture_Count_ = 5 the
        // index is 1 to 5.
        int selectIndex = Random.Range(1, totalCount + 1);

        // The 'as' cast gives null when the asset is missing or is not a Texture2D, and that null
        // is then set on the material.
        Texture2D mainTex = Resources.Load(path + "/" + selectIndex) as Texture2D;
        Texture2D blurTex = Resources.Load(blurPath + "/" + selectIndex) as Texture2D;
        blurMaterial.SetTexture("_MainTex", mainTex);
        blurMaterial.SetTexture("_BlurTex", blurTex);
    }

    /// <summary>
    /// Clearing isShowStartAnim_ is what lets CloseGame act from now on.
    /// </summary>
    public void GoGame()
    {
        isShowStartAnim_ = false;
        StartGame();
    }

    public void CloseGame()
    {
        // While the start animation is showing, closing is ignored.
        if (isShowStartAnim_)
        {
            return;
        }

        PauseGame();
        // A photo's pending resume would start the game under the dialog; "No" starts it again.
        StopCoroutine("AutoResumeGameCoroutine");
        Photo_UI.Instance.okNoDialog.OnOkFunc = OnClose_Ok;
        Photo_UI.Instance.okNoDialog.OnNoFunc = OnClose_No;
        Photo_UI.Instance.okNoDialog.Show();
    }

    private void Update()
    {
        if (running_.Value)
        {
            RunGame();
        }

        RefreshUI();
    }

    /// <summary>
    /// 运行游戏
    /// </summary>
    private void RunGame()
    {
        // Moves the ball one step. Example: speed 1.25 with deltaTime 0.02 is a step of 0.025, so
        // from 0.99 the position reaches 1.015, the direction flips, and the clamp puts it back at
        // 1.
        if (isInc_.Value)
        {
            uniformPosition_ += speed_.Value * Time.deltaTime;
        }
        else
        {
            uniformPosition_ -= speed_.Value * Time.deltaTime;
        }

        if (uniformPosition_ >= 1.0f)
        {
            isInc_.Value = false;
        }
        else if (uniformPosition_ <= 0.0f)
        {
            isInc_.Value = true;
        }

        uniformPosition_ = Mathf.Clamp(uniformPosition_, 0.0f, 1.0f);
        ballTransform.localPosition = Vector3.Lerp(pos1.localPosition, pos2.localPosition, uniformPosition_);

        // 0 at the midpoint and 1 at either end. Example: position 0.75 gives 0.5.
        float l = Mathf.Abs(uniformPosition_ - 0.5f) * 2.0f;   // 处于中间点的程度
        lerpColor_.a = l;
        blurMaterial.SetColor("_LerpFactor", lerpColor_);

        // After the time hits 0, running_ is false, so this block is not entered again unless play
        // is resumed.
        if (elapsed_.Value >= 0)
        {
            elapsed_.Value -= Time.deltaTime;

            if (elapsed_.Value <= 0)
            {
                elapsed_.Value = 0;
                running_.Value = false;
                OnTimeOut();
            }

            // Fires once when under 20% of the time is left, which is 2.6 s of 13 s. The loop
            // source starts and the audio_ShiJian source stops; hasPlayTimeNotEnough is only ever
            // set to true.
            if (!hasPlayTimeNotEnough && elapsed_.Value / totalGameTime_.Value < 0.2f)
            {
                hasPlayTimeNotEnough = true;
                Photo_UI.Instance.audioLoop.volume = Player.Instance.audioEffectVolume_;
                Photo_UI.Instance.audioLoop.Play();
                Photo_UI.Instance.audio_ShiJian.Stop();
            }
        }
    }

    /// <summary>
    /// 刷新界面
    /// </summary>
    private void RefreshUI()
    {
        Photo_UI.Instance.topBar.scoreLabel.text = score_.Value.ToString();
        // Fraction of time left, from 1 at the start down to 0.
        Photo_UI.Instance.topBar.timeSlider.sliderValue = elapsed_.Value / totalGameTime_.Value;
    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    public void StartGame()
    {
        // Neither score_ nor elapsed_ is reset here; the ball is placed at its current
        // uniformPosition_, which is 0.5 on the first start.
        Photo_UI.Instance.audioLoop.Stop();
        running_.Value = true;
        ballTransform.localPosition = Vector3.Lerp(pos1.localPosition, pos2.localPosition, uniformPosition_);

        Photo_UI.Instance.audio_ShiJian.volume = Player.Instance.audioEffectVolume_;
        Photo_UI.Instance.audio_ShiJian.Play();
    }

    /// <summary>
    /// 暂停游戏
    /// </summary>
    public void PauseGame()
    {
        running_.Value = false;
        Photo_UI.Instance.audio_ShiJian.Pause();
    }

    /// <summary>
    /// 继续游戏
    /// </summary>
    public void ResumeGame()
    {
        running_.Value = true;
        Photo_UI.Instance.audio_ShiJian.Play();
    }

    /// <summary>
    /// 拍照
    /// </summary>
    public void TakePhoto()
    {
        // Play pauses at once and resumes after autoResumeTime_, 1.5 s by default. Taps are
        // ignored meanwhile because running_ is false.
        PauseGame();
        StartCoroutine("AutoResumeGameCoroutine", autoResumeTime_.Value);
        // Each shot adds 0.1 to the speed: 1.25, 1.35, 1.45 and so on, never leaving the range
        // from defaultSpeed_ to maxSpeed_ (5.0).
        speed_.Value += speedInc_.Value;
        speed_.Value = Mathf.Clamp(speed_.Value, defaultSpeed_.Value, maxSpeed_.Value);
        // Distance from the midpoint from 0 to 1. Example: position 0.42 gives 0.16, which is
        // under 0.2 and so Perfect; 0.6 gives 0.2, which is not under 0.2 but under 0.3, so Good.
        float v = Mathf.Abs(ConvertFromUniformToPercentage(uniformPosition_));

        LConsole.Log("拍照 v ： " + v);

        int scoreType = 0;
        if (v < perfectPos_.Value)
        {
            score_.Value += perfectScore_.Value;
            scoreType = 0;
        }
        else if (v < goodPos_.Value)
        {
            score_.Value += goodScore_.Value;
            scoreType = 1;
        }
        else if (v < badPos_.Value)
        {
            score_.Value += badScore_.Value;
            scoreType = 2;
        }
        else if (v <= missPos_.Value)
        {
            score_.Value += missScore_.Value;
            scoreType = 3;
        }
        else
        {
            LConsole.LogWarning("拍照 - 评分v的数值异常 v : " + v);
            scoreType = 3;
        }

        // Only Perfect extends the streak, and any other result resets it. At 10 in a row, 100 is
        // added once and is_Count_1 is cleared. At 20, 500 is added, the streak returns to 0 and
        // is_Count_1 is set again. A break after the 10-bonus leaves is_Count_1 false, so the next
        // 10-streak earns nothing until 20 is reached.
        if (scoreType == 0)
        {
            betterThanGoodCount_.Value++;
        }
        else
        {
            betterThanGoodCount_.Value = 0;
        }
        if (is_Count_1.Value && betterThanGoodCount_.Value >= betterThanGoodCount_1.Value)
        {
            score_.Value += betterThanGood_Score_1.Value;
            is_Count_1.Value = false;
        }
        if (betterThanGoodCount_.Value >= betterThanGoodCount_2.Value)
        {
            score_.Value += betterThanGood_Score_2.Value;
            betterThanGoodCount_.Value = 0;
            is_Count_1.Value = true;
        }

        // hintObjArr needs at least four entries, one for each scoreType from 0 to 3.
        ShowHint(scoreType);

        if (scoreType == 0)
        {
            LConsole.Log("结果 - perfect");
        }
        else if (scoreType == 1)
        {
            LConsole.Log("结果 - good");
        }
        else if (scoreType == 2)
        {
            LConsole.Log("结果 - bad");
        }
        else if (scoreType == 3)
        {
            LConsole.Log("结果 - miss");
        }


        Photo_UI.Instance.shootObj.SetActive(true);
        // The object and its delay travel in an object[] because the string form of StartCoroutine
        // passes a single argument.
        StartCoroutine("AutoHideCoroutine", new object[] { Photo_UI.Instance.shootObj, 0.5f });

        // Cancels the verdict voice still pending from an earlier shot, so quick taps don't stack;
        // the shutter sound plays now and the verdict 0.5 s later.
        StopCoroutine("PhotoResultAudio");
        Photo_UI.Instance.effectAudioSingleShot.PlayOneShot(Photo_UI.Instance.takePhoto, Player.Instance.audioEffectVolume_);

        // Perfect plays clip_perfect, Good plays clip_great, and Bad or Miss play clip_babo.
        AudioClip myClip = Photo_UI.Instance.clip_babo;
        if (scoreType == 0)
        {
            myClip = Photo_UI.Instance.clip_perfect;
        }
        else if (scoreType == 1)
        {
            myClip = Photo_UI.Instance.clip_great;
        }
        else
        {
            myClip = Photo_UI.Instance.clip_babo;
        }

        StartCoroutine("PhotoResultAudio", myClip);
    }

    private IEnumerator PhotoResultAudio(AudioClip myClip)
    {
        yield return new WaitForSeconds(0.5f);
        Photo_UI.Instance.effectAudioSingleShot.PlayOneShot(myClip, Player.Instance.audioEffectVolume_);
    }

    /// <summary>
    /// The history score is read before SetCurrentSmallGameScore and before the record check, so
    /// the panel shows the previous best next to the new score.
    /// </summary>
    private void OnTimeOut()
    {
        PauseGame();
        Photo_UI.Instance.audioLoop.Stop();

        Award_Finish();

        int historyScore = Player.Instance.GetSmallGameScore();

        bool isBreakTape = Player.Instance.IsSmallGameBreakTheTape(score_.Value);
        Player.Instance.SetCurrentSmallGameScore(score_.Value);
        RankingRequest rr = new RankingRequest("Photo");
        rr.RankingInfo = new RankingInfo();
        rr.RankingInfo.UserName = Player.Instance.rankingRoleName_;
        rr.RankingInfo.Score = score_.Value;
        RankingManager m = new RankingManager();
        m.SubmitRankingInfoToLocal(rr, 2);

        // Gold comes from Player's GetSmallGameAwardGold with the final score and factor 0.25, and
        // is also stored on the player.
        int addGold = Player.Instance.GetSmallGameAwardGold(score_.Value, 0.25f);
        Player.Instance.currentSmallGameGold_.Value = addGold;

        Photo_UI.Instance.resultEffect.ShowResult(
            Photo_UI.Instance.resultPanel,
            score_.Value,
            historyScore,
            isBreakTape,
            addGold,
            Photo_UI.Instance.effectAudioSingleShot);
    }

    /// <summary>
    /// Calls ResumeGame unconditionally. CloseGame and TakePhoto stop any instance already running
    /// under this name before a new one is needed.
    /// </summary>
    private IEnumerator AutoResumeGameCoroutine(float timeValue)
    {
        yield return new WaitForSeconds(timeValue);
        ResumeGame();
    }

    /// <summary>
    /// Maps position 0 to 1, 0.5 to 0 and 1 to -1; TakePhoto takes the absolute value.
    /// </summary>
    private float ConvertFromUniformToPercentage(float v)
    {
        v = Mathf.Clamp01(v);
        return (0.5f - v) * 2.0f;
    }
    
    /// <summary>
    /// Fades the hint from opaque white to transparent black over 2 s; the object itself is left
    /// active.
    /// </summary>
    private void ShowHint(int scoreType)
    {
        GameObject go = hintObjArr[scoreType];
        go.SetActive(true);
        TweenColor tc = UITweener.Begin<TweenColor>(go, 2.0f);

        tc.from = new Color(1, 1, 1, 1);
        tc.to = new Color(0, 0, 0, 0);
    }

    private void OnFingerDown(int fingerIndex, Vector2 fingerPos)
    {
        // Taps are dropped while play is not running: before the start, during the post-shot
        // pause, behind the close dialog and after timeout.
        if (!running_.Value)
        {
            return ;
        }

        // Touches whose y is above 90% of Screen.height do not take a photo.
        if (fingerPos.y / Screen.height > 0.9)
        {
            return;
        }

        TakePhoto();
    }

    /// <summary>
    /// 自动回到主场景
    /// </summary>
    /// <param name="timeValue">Time value.</param>
    private IEnumerator RetureToMainSceneCoroutine(float timeValue)
    {
        yield return new WaitForSeconds(timeValue);
        StatisticEvent_SmallGameUtil.SendStatisticEvent_Time();
        Player.Instance.JumpToScene("MainScene_Dynamic");
    }

    /// <summary>
    /// The game stays paused; the score is copied to the player, and the scene changes 0.5 s later.
    /// </summary>
    public void OnClose_Ok()
    {
        Award_Close();
        StartCoroutine("RetureToMainSceneCoroutine", 0.5f);
    }

    public void OnClose_No()
    {
        // Choosing "No" resumes after a short delay instead of at once; once the time is up there
        // is nothing to resume.
        if (elapsed_.Value > 0)
        {
            StartCoroutine("AutoResumeGameCoroutine", 0.5f);
        }
    }

    /// <summary>
    /// parms[1] must be a boxed float, because unboxing a double or int into (float) throws
    /// InvalidCastException.
    /// </summary>
    IEnumerator AutoHideCoroutine(object[] parms)
    {
        GameObject obj = parms[0] as GameObject;
        float timeValue = (float)parms[1];

        yield return new WaitForSeconds(timeValue);

        obj.SetActive(false);
    }

    /// <summary>
    /// 结算 ： 通用
    /// </summary>
    private void Award_Common()
    {
        Player.Instance.currentSmallGameScore_.Value = score_.Value;
    }

    /// <summary>
    /// 结算 ： 关闭
    /// </summary>
    private void Award_Close()
    {
        Award_Common();
    }

    /// <summary>
    /// 结算 ： 自动完成
    /// </summary>
    private void Award_Finish()
    {
        Award_Common();
    }
}
