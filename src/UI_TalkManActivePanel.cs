/*
 * Runs a talk that the player starts. Show displays the player's line and starts a five-second
 * timer, and a tap in the allowed screen region skips the wait. ShowNext then shows the girl's
 * answer and loads its voice bundle through the level-1, level-2 or download-dialog path. Once the
 * voice plays, NextToStandByCoroutine waits out the clip, charges action, applies heart and mood
 * rewards, hides the panel and restores the stand-by view.
 */
using UnityEngine;
using System.Collections;

public class UI_TalkManActivePanel : MonoBehaviour
{
	public UILabel playerBodyLabel;
	public UILabel girlBodyLabel;
	
	public GameObject girlObject;
	public GameObject playerObject;
	
	[HideInInspector]
	public bool hasFinish_ = true;
	
	public Talk_ManActive_Config cf;
	
	// The answer's bundle while its clip plays, unloaded by Hide if the talk closes first.
	private AssetBundle playingBundle_;

	private void SetFinger()
	{
		FingerGestures.OnFingerTap += new FingerGestures.FingerTapEventHandler(FingerGestures_OnFingerTap);
	}
	
	private void DeleteFinger()
	{
		// Removing a newly created delegate works, because delegates compare equal by target and
		// method.
		FingerGestures.OnFingerTap -= new FingerGestures.FingerTapEventHandler(FingerGestures_OnFingerTap);
	}

	private void FingerGestures_OnFingerTap(int fingerIndex, Vector2 fingerPos, int tapCount)
	{
		// Taps whose y is more than 35 percent of the screen height are ignored.
		float yPosRatio = fingerPos.y / Screen.height;
		if(yPosRatio > 0.35f)
		{
			return;
		}

		// Stopping by name works because the coroutine was started by name. This keeps ShowNext
		// from running a second time.
		StopCoroutine("AutoShowNextCoroutine");
		ShowNext();
		
		DeleteFinger();
	}
	
	public void Show()
	{
		// Cancels any earlier timer or pending reward step before starting again.
		StopAllCoroutines();
		
		gameObject.SetActive(true);
		
		playerObject.SetActive(true);
		girlObject.SetActive(false);
		
		girlBodyLabel.text = string.Empty;
		
		StartCoroutine("AutoShowNextCoroutine", 5.0f);
		
		hasFinish_ = false;
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
		
		cf = null;
		
		playerBodyLabel.text = string.Empty;
		girlBodyLabel.text = string.Empty;
		
		// Unsubscribes, so a tap after closing does not call ShowNext.
		DeleteFinger();
		
		// This field is set only while a clip plays. NextToStandByCoroutine clears it before
		// calling Hide, so the bundle is unloaded only once.
		if(null != playingBundle_)
		{
			playingBundle_.Unload(true);
			playingBundle_ = null;
		}
	}
	
	private IEnumerator AutoShowNextCoroutine(float timeValue)
	{
		// The tap handler is added only after 0.1 s, so taps in that first moment are not handled.
		yield return new WaitForSeconds(0.1f);
		
		SetFinger();
		
		yield return new WaitForSeconds(timeValue);
		ShowNext();
		
		DeleteFinger();
	}
	
	private void ShowNext()
	{
		playerObject.SetActive(false);
		girlObject.SetActive(true);
		
		// Reads cf, so a config must be assigned before the answer is shown; Hide sets it to null.
		girlBodyLabel.localizeText = cf.ans_;
		Debug.Log("ans : " + cf.ans_);
		
		PlayAns();
	}
	
	// --------------------- 男生主动说的话 --------------------- //
	private void PlayAns()
	{
		// Level-1 pack first, then the level-2 slice pack, then a download dialog that loads the
		// clip when it finishes. A missing level-1 entry only logs an error.
		PakResConfig pakCfTemp = PakManager.Instance.FindZipName_ByTalkMp3_ManActive(1, cf.audioName_);
		if(null != pakCfTemp)
		{
			if(pakCfTemp.GetCanAccess())
			{
				load_mp3_man_active_from_pak(pakCfTemp);
			}
			else
			{
				PakResConfig sliceCfTemp = PakManager.Instance.FindZipName_ByTalkMp3_ManActive(2, cf.audioName_);
				if(null != sliceCfTemp)
				{
					if(sliceCfTemp.GetCanAccess())
					{
						load_mp3_man_active_from_pak(sliceCfTemp);
					}
					else
					{
						// 出下载提示dlg
						PakManager.Instance.ShowDownLoadSliceDlg(sliceCfTemp, delegate()
						{
							load_mp3_man_active_from_pak(sliceCfTemp);
						});
					}
				}
			}
		}
		else
		{
			LConsole.LogError("zip包内找不到mp3 talk man active ： " + cf.audioName_);
		}
	}
	
	private void load_mp3_man_active_from_pak(PakResConfig pakCf)
	{
		// 说话
		string subpath = "TalkMp3/ManActive/" + cf.audioName_ + ".bundle";
		MWWW mwwwLoadTemp = pakCf.GetMWWW(subpath);
		mwwwLoadTemp.RegisterOnResultAssetBundle(OnAssetBundle_mp3);
		mwwwLoadTemp.Begin();
	}
	
	private void OnAssetBundle_mp3(AssetBundle assetBundle, string www)
	{
		AudioClip voiceAudioTemp = assetBundle.mainAsset as AudioClip;
		
		float voiceDurationTemp = voiceAudioTemp.length;
		
		// The clip length selects the talk movie from the current clothing's folder.
		int duration = ConfigUtil.GetOggPathFromTime(voiceDurationTemp);
		
		ClothingChangeConfig ccfTemp = Player.Instance.clothingConfig_;
		string subPath = ccfTemp.clothingPath_.Value;
		string oggPath = "Ogg_Talk/" + subPath + "/" + duration.ToString() + ".ogg";
		LConsole.Log("玩家发起的聊天-女友的回答 ： " + oggPath);
		
		UIManager.Instance.moviePlayer.PlayOggTalk(subPath, duration.ToString());
		
		UIManager.Instance.voiceAudio_SingleShot.PlayOneShot(voiceAudioTemp, Player.Instance.audioVoiceVolume_);
		
		playingBundle_ = assetBundle;
		// Waits the clip length plus 0.5 s before charging and rewarding.
		StartCoroutine("NextToStandByCoroutine", new object[]{voiceDurationTemp + 0.5f, assetBundle});
	}
	
	private IEnumerator NextToStandByCoroutine(object[] objs)
	{
		float timeValue = (float)objs[0];
		AssetBundle asset_bundle = objs[1] as AssetBundle;
		
		yield return new WaitForSeconds(timeValue);
		// Cleared first, so the Hide below does not unload the bundle that is unloaded at the end.
		playingBundle_ = null;
		
		// tutorial
		TouchScreenEventManager.Instance.PushEvent_ByType((int)TouchScreenEventConfig.EventType.Event_Void);
		
		// 使用体力 ----------------------
		Player.Instance.actionValue_.Value -= Player.Instance.talkManActiveNeedActionValue_.Value;

		// Heart and mood come from single config values rather than a choice, and the same
		// floor-and-carry of the heart fraction follows. Example: 2 after buffs times 1.25 is 2.5,
		// so 2 is added now and 0.5 is carried.
		int heart = Player.Instance.GetValueAfterBuff(cf.awardHeart_);
		int mood = Player.Instance.GetValueAfterBuff(cf.awardMood_);

		float heartFloat = heart * Player.Instance.GetHeartBuffFromPeachTree();
		int heart_Integer = Mathf.FloorToInt(heartFloat);
		float heart_Extra = heartFloat - heart_Integer;
		LConsole.Log("heart_Extra : " + heart_Extra);
		
		float curHeartExtra = Player.Instance.heartValueEachLevel_Extra_.Value + heart_Extra;
		int curHeartExtraOverflow = Mathf.FloorToInt(curHeartExtra);
		curHeartExtra -= curHeartExtraOverflow;
		
		Player.Instance.heartValueEachLevel_.Value += heart_Integer + curHeartExtraOverflow;
		Player.Instance.heartValueEachLevel_Extra_.Value = curHeartExtra;
		
		Player.Instance.moodValue_.Value += mood;
		
		Hashtable hashTable = new Hashtable();
		UIUtil.AddToHashTable(hashTable, (int)BubbleFontType.bft_Heart, heart_Integer, heart_Extra);
		UIUtil.AddToHashTable(hashTable, (int)BubbleFontType.bft_mood, mood);
		UIManager.Instance.PlayBubbleFont(hashTable);
		
		
		// This Hide does not stop coroutines, so the stand-by view is restored and the bundle
		// unloaded after it.
		Hide();
		
		UIManager.Instance.talkStandByObj.SetActive(true);
		UIManager.Instance.talkScrollTab.rootForBounds.gameObject.SetActive(true);
		
		hasFinish_ = true;
		
		
		asset_bundle.Unload(true);
	}
}
