/*
 * Runs a talk that the girl starts. Show resets the panel, and AutoShowButton later swaps the girl
 * object for the man object. One of OnOk, OnNo or OnThink records the choice, shows the answer
 * text and plays its voice. The voice bundle comes from a level-1 pack, else a level-2 pack, else
 * from a download dialog. Once it loads, the clip and a talk movie play, and
 * NextToStandByCoroutine waits out the clip. It then charges action, applies heart and mood
 * rewards for the choice, hides the panel and restores the stand-by view. hasClick lets only one
 * answer through per Show.
 */
using UnityEngine;
using System.Collections;

public class UI_TalkGirlActivePanel : MonoBehaviour
{
	public UILabel bodyLabel;

	[HideInInspector]
	public bool hasClick = false;
	[HideInInspector]
	public bool hasFinish_ = true;
	
	public Talk_GirlActive_Config cf;
	
	public GameObject girlObject;
	public GameObject manObject;
	
	// 玩家选择了什么
	private bool selectOk_ = false;
	private bool selectNo_ = false;
	private bool selectThink_ = false;
	
	public void Show()
	{
		hasClick = false;
		
		gameObject.SetActive(true);
		
		girlObject.SetActive(true);
		manObject.SetActive(false);
	
		hasFinish_ = false;
		
		selectOk_ = false;
		selectNo_ = false;
		selectThink_ = false;
	}

	/// <summary>
	/// Starts a named coroutine, so Hide's StopAllCoroutines cancels a pending swap.
	/// </summary>
	public void AutoShowButton(float timeValue, AssetBundle asset_bundle)
	{
		StartCoroutine("AutoShowButtonCoroutine", new object[]{timeValue, asset_bundle});
	}
	
	private IEnumerator AutoShowButtonCoroutine(object[] objs)
	{
		float timeValue = (float)objs[0];
		AssetBundle asset_bundle = objs[1] as AssetBundle;
		
		yield return new WaitForSeconds(timeValue);
		
		girlObject.SetActive(false);
		manObject.SetActive(true);
		
		
		// The bundle is optional; when one is given, it is unloaded together with its loaded
		// assets after the swap.
		if(null != asset_bundle)
		{
			asset_bundle.Unload(true);
		}
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
		
		cf = null;
		
		// 清理
		bodyLabel.text = string.Empty;
		hasClick = true;
		
		girlObject.SetActive(false);
		manObject.SetActive(false);
		
		// Stopping coroutines also cancels a pending reward step, so closing early applies no
		// action cost and no reward.
		StopAllCoroutines();
	}
	
	private void OnOk()
	{
		// Ignored until a config is assigned. It is also ignored after the first answer, because
		// hasClick stays set until the next Show.
		if(null == cf)
		{
			return;
		}
		
		if(hasClick)
		{
			return;
		}
		hasClick = true;
		
		girlObject.SetActive(true);
		
		bodyLabel.localizeText = cf.yes_ans_;
		
		// 男生隐藏
		manObject.SetActive(false);

		PlayAns(cf.audio_yes_);
	
		selectOk_ = true;
	}
	
	private void OnNo()
	{
		if(null == cf)
		{
			return;
		}
	
		if(hasClick)
		{
			return;
		}
		hasClick = true;

		girlObject.SetActive(true);

		bodyLabel.localizeText = cf.no_ans_;
		
		// 男生隐藏
		manObject.SetActive(false);
		
		PlayAns(cf.audio_no_);
	
		selectNo_ = true;
	}
	
	private void OnThink()
	{
		if(null == cf)
		{
			return;
		}
	
		if(hasClick)
		{
			return;
		}
		hasClick = true;
		
		girlObject.SetActive(true);
		
		bodyLabel.localizeText = cf.think_ans_;
		
		// 男生隐藏
		manObject.SetActive(false);
		
		PlayAns(cf.audio_think_);
	
		selectThink_ = true;
	}
	
	private void PlayBubble(int heart_value, float heart_extra, int mood_value)
	{
		Hashtable ht = new Hashtable();
		UIUtil.AddToHashTable(ht, (int)BubbleFontType.bft_Heart, heart_value, heart_extra);
		UIUtil.AddToHashTable(ht, (int)BubbleFontType.bft_mood, mood_value);
		UIManager.Instance.PlayBubbleFont(ht);
	}
	
	// 女朋友主动的语音
	private void PlayAns(string audioPath)
	{
		// Tries the level-1 pack first. If that pack exists but cannot be accessed, the level-2
		// slice pack is tried. If that is not accessible either, the download dialog loads the
		// clip when it is done. A missing level-1 entry only logs an error.
		PakResConfig pakCfTemp = PakManager.Instance.FindZipName_ByTalkMp3_GirlActive(1, cf.BigIdStr, audioPath);
		if(null != pakCfTemp)
		{
			if(pakCfTemp.GetCanAccess())
			{
				load_ans_from_pak(audioPath, pakCfTemp);
			}
			else
			{
				PakResConfig sliceCfTemp = PakManager.Instance.FindZipName_ByTalkMp3_GirlActive(2, cf.BigIdStr, audioPath);
				if(null != sliceCfTemp)
				{
					if(sliceCfTemp.GetCanAccess())
					{
						load_ans_from_pak(audioPath, sliceCfTemp);
					}
					else
					{
						// 出下载提示dlg
						PakManager.Instance.ShowDownLoadSliceDlg(sliceCfTemp, delegate()
						{
							load_ans_from_pak(audioPath, sliceCfTemp);
						});
					}
				}
			}
		}
		else
		{
			LConsole.LogError("zip 包里找不到mp3 talk girl active ： " + audioPath);
		}
	}
	
	private void load_ans_from_pak(string audioPath, PakResConfig pakCf)
	{
		// 说话
		string subpath = "TalkMp3/GirlActive/" + cf.BigIdStr + "/" + audioPath + ".bundle";
		MWWW mwwwLoadTemp = pakCf.GetMWWW(subpath);
		mwwwLoadTemp.RegisterOnResultAssetBundle(OnAssetBundle_mp3);
		mwwwLoadTemp.Begin();
	}
	
	private void OnAssetBundle_mp3(AssetBundle assetBundle, string www)
	{
		AudioClip voiceAudioTemp = assetBundle.mainAsset as AudioClip;

		float voiceDurationTemp = voiceAudioTemp.length;
		
		// The clip length picks the talk movie from the current clothing's folder, so the movie
		// chosen follows the voice length.
		int duration = ConfigUtil.GetOggPathFromTime(voiceDurationTemp);
		
		ClothingChangeConfig ccfTemp = Player.Instance.clothingConfig_;
		string subPath = ccfTemp.clothingPath_.Value;
		string oggPath = "Ogg_Talk/" + subPath + "/" + duration.ToString() + ".ogg";
		LConsole.Log("女友发起的聊天-最后 ： " + oggPath);
		
		UIManager.Instance.moviePlayer.PlayOggTalk(subPath, duration.ToString());
		
		UIManager.Instance.voiceAudio_SingleShot.PlayOneShot(voiceAudioTemp, Player.Instance.audioVoiceVolume_);

		// Waits the clip length plus 0.5 s, and passes the bundle along so it can be unloaded
		// afterwards.
		StartCoroutine("NextToStandByCoroutine", new object[]{voiceDurationTemp + 0.5f, assetBundle});

	}
	
	private IEnumerator NextToStandByCoroutine(object[] objs)
	{
		float timeValue = (float)objs[0];
		AssetBundle asset_bundle = objs[1] as AssetBundle;

		yield return new WaitForSeconds(timeValue);
		
		// tutorial
		TouchScreenEventManager.Instance.PushEvent_ByType((int)TouchScreenEventConfig.EventType.Event_Void);
		
		// 使用体力 ----------------------
		Player.Instance.actionValue_.Value -= Player.Instance.talkGirlActiveNeedActionValue_.Value;
		
		// 加心数值
		int heartFromConfig = 0;
		int moodFromConfig = 0;
		
		// With no selection flag set, both rewards stay 0, but the action cost is still charged.
		if(selectOk_)
		{
			heartFromConfig = cf.yes_heart_;
			moodFromConfig = cf.yes_mood_;
		}
		else if(selectNo_)
		{
			heartFromConfig = cf.no_heart_;
			moodFromConfig = cf.no_mood_;
		}
		else if(selectThink_)
		{
			heartFromConfig = cf.think_heart_;
			moodFromConfig = cf.think_mood_;
		}
		
		// 先计算加成 经过道具加成
		int heartAfterBuff = Player.Instance.GetValueAfterBuff(heartFromConfig);
		float heartFloat = heartAfterBuff * Player.Instance.GetHeartBuffFromPeachTree();
		int heart_Integer = Mathf.FloorToInt(heartFloat);
		float heart_Extra = heartFloat - heart_Integer;

		LConsole.Log("heart_Extra : " + heart_Extra);
		
		float curHeartExtra = Player.Instance.heartValueEachLevel_Extra_.Value + heart_Extra;
		int curHeartExtraOverflow = Mathf.FloorToInt(curHeartExtra);
		curHeartExtra -= curHeartExtraOverflow;
		
		Player.Instance.heartValueEachLevel_.Value += heart_Integer + curHeartExtraOverflow;
		Player.Instance.heartValueEachLevel_Extra_.Value = curHeartExtra;
		
		int moodAfterBuff = Player.Instance.GetValueAfterBuff(moodFromConfig);
		Player.Instance.moodValue_.Value += moodAfterBuff;
		
		// The bubble shows the integer heart and this talk's fraction, not the carried amount.
		PlayBubble(heart_Integer, heart_Extra, moodAfterBuff);
		
		// Hide stops coroutines, but the lines below still run, because this coroutine has no
		// later yield.
		Hide();
		
		UIManager.Instance.talkStandByObj.SetActive(true);
		UIManager.Instance.talkScrollTab.rootForBounds.gameObject.SetActive(true);
		
		hasFinish_ = true;
		
		
		asset_bundle.Unload(true);
	}
}
