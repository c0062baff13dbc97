using UnityEngine;
using System.Collections;

/// <summary>
/// 小游戏结果反馈
/// </summary>
public class SmallGameResultEffect : MonoBehaviour
{
    /// <summary>
    /// 面板
    /// </summary>
    private SmallGame_ResultPanel panel_;

    /// <summary>
    /// 本次分数
    /// </summary>
    private int score_;

    /// <summary>
    /// 历史分数
    /// </summary>
    private int historyScore_;

    /// <summary>
    /// 是否破纪录
    /// </summary>
    private bool isBreakTape_;

    /// <summary>
    /// 获得的金币数量
    /// </summary>
    private int addGold_;

    /// <summary>
    /// 分数滚动的音效
    /// </summary>
    public AudioSource audio_ShuZhiGunDong;

    /// <summary>
    /// 新纪录音效
    /// </summary>
    public AudioClip clipNewTape;

    /// <summary>
    /// 旧纪录音效
    /// </summary>
    public AudioClip clipOldTape;

    /// <summary>
    /// 播放音效的音源
    /// </summary>
    private AudioSource myAudio_;

    /// <summary>
    /// 小游戏结果显示
    /// </summary>
    /// <param name="resultPanel">Result panel.</param>
    /// <param name="currentScore">Current score.</param>
    /// <param name="historyScore">History score.</param>
    /// <param name="isBreakTape">If set to <c>true</c> is break tape.</param>
    /// <param name="addGold">Add gold.</param>
    public void ShowResult(SmallGame_ResultPanel resultPanel, int currentScore, int historyScore, bool isBreakTape, int addGold, AudioSource myAudio)
    {
        this.panel_ = resultPanel;
        this.score_ = currentScore;
        this.historyScore_ = historyScore;
        this.isBreakTape_ = isBreakTape;
        this.addGold_ = addGold;
        this.myAudio_ = myAudio;

        panel_.scoreLabel.text = "0";
        panel_.historyScoreLabel.text = historyScore_.ToString();
        panel_.Show();

        audio_ShuZhiGunDong.volume = Player.Instance.audioEffectVolume_;
        audio_ShuZhiGunDong.Play();

        // The coroutine is started by name. A second ShowResult call before it finishes would run
        // two count-ups over the same fields.
        StartCoroutine("AddScoreCoroutine");
    }

    /// <summary>
    /// The displayed score counts up by 60 every 0.01 s and is clamped so it ends exactly on the
    /// final score. A score of 3000 takes 50 steps. A score of 0 or less skips the loop.
    /// </summary>
    private IEnumerator AddScoreCoroutine()
    {
        int score = 0;

        while (score < score_)
        {
            score += 60;
            if (score > score_)
            {
                score = score_;
            }

            panel_.scoreLabel.text = score.ToString();
            
            yield return new WaitForSeconds(0.01f);
        }

        audio_ShuZhiGunDong.Stop();

        // On a new record the gold appears when the looping animation reports it has finished.
        // Otherwise the gold appears at once.
        if (isBreakTape_)
        {
            panel_.newTape_Anim.loop_ = true;
            panel_.newTape_Anim.OnFinish = OnFirst3FrameFinish;
            panel_.newTape_Anim.Play();

            myAudio_.PlayOneShot(clipNewTape);
        }
        else
        {
            panel_.oldTapeObj.SetActive(true);
            OnFirst3FrameFinish();

            myAudio_.PlayOneShot(clipOldTape);
        }
    }

    private void OnFirst3FrameFinish()
    {
        panel_.goldObject.SetActive(true);
        panel_.goldLabel.text = addGold_.ToString();
    }
}
