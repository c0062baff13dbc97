using UnityEngine;

/// <summary>
/// The sound clips the scripts play, set on UIManager (audioReferenceList_). Names are the pinyin
/// of the sound: an_jian button, guan_bi close, fan_ye page turn, gai_zhang stamp, hua_dong slide,
/// jie_suo / kai_suo unlock, xing_yun lucky, dao_mei bad luck, zhuan_dong spin.
/// </summary>
public class AudioReferenceList : MonoBehaviour
{
	public AudioClip InGame_;

	public AudioClip an_jian;
	public AudioClip guan_bi;
	public AudioClip fan_ye;
	public AudioClip gai_zhang;
	public AudioClip hua_dong;
	public AudioClip jie_suo;
	public AudioClip kai_suo;
	public AudioClip xing_yun;
	public AudioClip dao_mei;
	public AudioClip zhuan_dong;

	public AudioClip money_tree_diamond_explode_;

	public AudioClip wish_throwCoin_;
	public AudioClip wish_dropWater_;
	public AudioClip wish_bubbleRise_;
	public AudioClip wish_bubbleCrash_;
}
