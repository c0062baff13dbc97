using UnityEngine;

/// <summary>
/// 拍照小游戏UI
/// </summary>
public class Photo_UI : MonoBehaviour
{
    /// <summary>
    /// 顶部条
    /// </summary>
    public SmallGame_TopBar topBar;

    /// <summary>
    /// 退出小游戏提示
    /// </summary>
    public SmallGame_OkNo_Dialog okNoDialog;

    /// <summary>
    /// 结算面板
    /// </summary>
    public SmallGame_ResultPanel resultPanel;

    /// <summary>
    /// 结算显示表现
    /// </summary>
    public SmallGameResultEffect resultEffect;

    /// <summary>
    /// 快门的动画
    /// </summary>
    public GameObject shootObj;

    /// <summary>
    /// 用于播放单次音效的音源
    /// </summary>
    public AudioSource effectAudioSingleShot;

    /// <summary>
    /// 背景音乐
    /// </summary>
    public AudioSource audioLoop;

    /// <summary>
    /// Time-ticking sound source. It plays while the game runs, pauses with it, and stops once low
    /// time is reached.
    /// </summary>
    public AudioSource audio_ShiJian;

    /// <summary>
    /// 时间不足提示音
    /// </summary>
    public AudioClip timeNotEnough;

    /// <summary>
    /// 拍照声音
    /// </summary>
    public AudioClip takePhoto;

    /// <summary>
    /// Perfect
    /// </summary>
    public AudioClip clip_perfect;

    /// <summary>
    /// Great
    /// </summary>
    public AudioClip clip_great;

    /// <summary>
    /// Babo
    /// </summary>
    public AudioClip clip_babo;

    /// <summary>
    /// 单例
    /// </summary>
    private static Photo_UI instance_ = null;
    public static Photo_UI Instance
    {
        get
        {
            return instance_;
        }
    }

    /// <summary>
    /// The first instance wins. A second one is logged and not registered, so Instance keeps
    /// pointing at the first.
    /// </summary>
    private void Awake()
    {
        if (instance_ == null)
        {
            instance_ = this;
        }
        else
        {
            Debug.LogError("Photo_UI instance_ should be null when Awake() is called!");
        }
    }
}
