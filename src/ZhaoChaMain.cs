using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 找茬小游戏玩法控制
/// Each difference found (ZhaoCha_Right_Btn) scores; a tap beside them (ZhaoCha_Bg_Btn) costs time.
/// The round ends when every difference is found (the time left scores too) or the time runs out.
/// </summary>
public class ZhaoChaMain : MonoBehaviour
{
    /// <summary>
    /// 所有的不同处
    /// </summary>
    public ZhaoCha_Right_Btn[] rightBtnArr;

    /// <summary>
    /// 每轮总时间
    /// </summary>
    public PropertyCrypt<float> totalGameTime_;

    /// <summary>
    /// 点错一次扣除的时间
    /// </summary>
    public PropertyCrypt<float> errorTime_;

    /// <summary>
    /// 找到一处不同的得分
    /// </summary>
    public PropertyCrypt<int> rightScore_;

    /// <summary>
    /// 全部找到后，每剩余一秒的得分
    /// </summary>
    public PropertyCrypt<int> timeScore_;

    private PropertyCrypt<bool> running_;
    private PropertyCrypt<float> elapsed_;

    /// <summary>
    /// 当前总评分
    /// </summary>
    private PropertyCrypt<int> score_;

    /// <summary>
    /// 已经找到的不同处
    /// </summary>
    private List<ZhaoCha_Right_Btn> foundList_ = new List<ZhaoCha_Right_Btn>();

    /// <summary>
    /// 单例
    /// </summary>
    private static ZhaoChaMain instance_ = null;
    public static ZhaoChaMain Instance
    {
        get
        {
            return instance_;
        }
    }

    /// <summary>
    /// 时间不足：只播放一次
    /// </summary>
    private bool hasPlayTimeNotEnough = false;

    /// <summary>
    /// 是否在开始阶段
    /// </summary>
    private bool isShowStartAnim_ = true;

    private void Awake()
    {
        instance_ = this;
    }

    /// <summary>
    /// As in PhotoMain, the tuning values are set here, over any set in the Inspector.
    /// </summary>
    private void Start()
    {
        score_ = new PropertyCrypt<int>(0);
        totalGameTime_ = new PropertyCrypt<float>(60.0f);
        elapsed_ = new PropertyCrypt<float>(totalGameTime_.Value);
        errorTime_ = new PropertyCrypt<float>(5.0f);
        rightScore_ = new PropertyCrypt<int>(100);
        timeScore_ = new PropertyCrypt<int>(10);
        running_ = new PropertyCrypt<bool>(false);
    }

    /// <summary>
    /// Sent by WelcomeStart when the ready/go intro ends.
    /// </summary>
    public void GoGame()
    {
        isShowStartAnim_ = false;
        StartGame();
    }

    /// <summary>
    /// Ignored while the start animation is still showing.
    /// </summary>
    public void CloseGame()
    {
        if (isShowStartAnim_)
        {
            return;
        }

        PauseGame();
        ZhaoCha_UI.Instance.okNoDialog.OnOkFunc = OnClose_Ok;
        ZhaoCha_UI.Instance.okNoDialog.OnNoFunc = OnClose_No;
        ZhaoCha_UI.Instance.okNoDialog.Show();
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
    /// 运行游戏：倒计时
    /// </summary>
    private void RunGame()
    {
        elapsed_.Value -= Time.deltaTime;

        if (elapsed_.Value <= 0)
        {
            elapsed_.Value = 0;
            running_.Value = false;
            OnGameOver();
            return;
        }

        // Once, when under 20% of the time is left: the hint sound, and the loop takes over from the
        // ticking.
        if (!hasPlayTimeNotEnough && elapsed_.Value / totalGameTime_.Value < SmallGameUtil.TimeNotEnoughPercentage)
        {
            hasPlayTimeNotEnough = true;
            ZhaoCha_UI.Instance.effectAudioSingleShot.PlayOneShot(ZhaoCha_UI.Instance.timeNotEnough, Player.Instance.audioEffectVolume_);
            ZhaoCha_UI.Instance.audioLoop.volume = Player.Instance.audioEffectVolume_;
            ZhaoCha_UI.Instance.audioLoop.Play();
            ZhaoCha_UI.Instance.audio_ShiJian.Stop();
        }
    }

    /// <summary>
    /// 刷新界面
    /// </summary>
    private void RefreshUI()
    {
        ZhaoCha_UI.Instance.topBar.scoreLabel.text = score_.Value.ToString();
        ZhaoCha_UI.Instance.topBar.timeSlider.sliderValue = elapsed_.Value / totalGameTime_.Value;
    }

    /// <summary>
    /// 开始游戏
    /// </summary>
    public void StartGame()
    {
        ZhaoCha_UI.Instance.audioLoop.Stop();
        running_.Value = true;

        ZhaoCha_UI.Instance.audio_ShiJian.volume = Player.Instance.audioEffectVolume_;
        ZhaoCha_UI.Instance.audio_ShiJian.Play();
    }

    /// <summary>
    /// 暂停游戏
    /// </summary>
    public void PauseGame()
    {
        running_.Value = false;
        ZhaoCha_UI.Instance.audio_ShiJian.Pause();
    }

    /// <summary>
    /// 继续游戏
    /// </summary>
    public void ResumeGame()
    {
        running_.Value = true;
        ZhaoCha_UI.Instance.audio_ShiJian.Play();
    }

    /// <summary>
    /// 找到一处不同；已找到的再点无效
    /// </summary>
    public void SelectRight(ZhaoCha_Right_Btn btn)
    {
        if (!running_.Value || foundList_.Contains(btn))
        {
            return;
        }

        foundList_.Add(btn);
        score_.Value += rightScore_.Value;
        ZhaoCha_UI.Instance.effectAudioSingleShot.PlayOneShot(ZhaoCha_UI.Instance.zheng_que, Player.Instance.audioEffectVolume_);
        LConsole.Log("找茬 - 找到 " + foundList_.Count + "/" + rightBtnArr.Length);

        if (foundList_.Count >= rightBtnArr.Length)
        {
            score_.Value += Mathf.FloorToInt(elapsed_.Value) * timeScore_.Value;
            running_.Value = false;
            OnGameOver();
        }
    }

    /// <summary>
    /// 点错：扣除时间（ZhaoCha_Bg_Btn 显示点错的效果）
    /// </summary>
    public void SelectError()
    {
        if (!running_.Value)
        {
            return;
        }

        elapsed_.Value -= errorTime_.Value;
        ZhaoCha_UI.Instance.effectAudioSingleShot.PlayOneShot(ZhaoCha_UI.Instance.cuo_wu, Player.Instance.audioEffectVolume_);
        LConsole.Log("找茬 - 点错");
    }

    /// <summary>
    /// The score is saved first, with the history score read before it, so the results panel can
    /// compare old against new.
    /// </summary>
    private void OnGameOver()
    {
        PauseGame();
        ZhaoCha_UI.Instance.audioLoop.Stop();

        Award_Finish();

        int historyScore = Player.Instance.GetSmallGameScore();

        bool isBreakTape = Player.Instance.IsSmallGameBreakTheTape(score_.Value);
        Player.Instance.SetCurrentSmallGameScore(score_.Value);
        RankingRequest rr = new RankingRequest("ZhaoCha");
        rr.RankingInfo = new RankingInfo();
        rr.RankingInfo.UserName = Player.Instance.rankingRoleName_;
        rr.RankingInfo.Score = score_.Value;
        RankingManager m = new RankingManager();
        m.SubmitRankingInfoToLocal(rr, 2);

        int addGold = Player.Instance.GetSmallGameAwardGold(score_.Value, 0.25f);
        Player.Instance.currentSmallGameGold_.Value = addGold;

        ZhaoCha_UI.Instance.resultEffect.ShowResult(
            ZhaoCha_UI.Instance.resultPanel,
            score_.Value,
            historyScore,
            isBreakTape,
            addGold,
            ZhaoCha_UI.Instance.effectAudioSingleShot);
    }

    private IEnumerator AutoResumeGameCoroutine(float timeValue)
    {
        yield return new WaitForSeconds(timeValue);
        ResumeGame();
    }

    /// <summary>
    /// 自动回到主场景
    /// </summary>
    private IEnumerator RetureToMainSceneCoroutine(float timeValue)
    {
        yield return new WaitForSeconds(timeValue);
        StatisticEvent_SmallGameUtil.SendStatisticEvent_Time();
        Player.Instance.JumpToScene("MainScene_Dynamic");
    }

    public void OnClose_Ok()
    {
        Award_Close();
        StartCoroutine("RetureToMainSceneCoroutine", 0.5f);
    }

    public void OnClose_No()
    {
        StartCoroutine("AutoResumeGameCoroutine", 0.5f);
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
    /// 结算 ： 完成
    /// </summary>
    private void Award_Finish()
    {
        Award_Common();
    }
}
