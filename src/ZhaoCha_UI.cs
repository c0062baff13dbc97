/*
 * Holds scene references to bars, dialogs, result panels, effects and audio through a static
 * Instance, which Awake sets and which is null before Awake runs.
 */
using UnityEngine;

public class ZhaoCha_UI : MonoBehaviour
{
    public SmallGame_TopBar topBar;
    public SmallGame_OkNo_Dialog okNoDialog;

    public SmallGame_ResultPanel resultPanel;
    public SmallGameResultEffect resultEffect;

    public GameObject errorEffectObj;

    public AudioSource effectAudioSingleShot;
    public AudioSource audioLoop;
    public AudioSource audio_ShiJian;

    public AudioClip timeNotEnough;
    public AudioClip zheng_que;
	public AudioClip cuo_wu;

	private static ZhaoCha_UI instance_ = null;
	public static ZhaoCha_UI Instance {
		get { return instance_; }
	}
	
	void Awake()
	{
		instance_ = this;
	}
}
