/*
 * A talk card. A click first compares the player's action value with the cost of a girl-initiated
 * or man-initiated talk; if it falls short, an info dialog appears whose OK closes the talk and
 * opens the shop. Otherwise the matching panel opens with a random line for typeId_. In the girl
 * case, the question's voice bundle is fetched from a pak, and the voice and a matching ogg video
 * are played. Man-initiated talks always count toward the "talk" achievement. Girl-initiated ones
 * count only when a line is found and its audio can be loaded without waiting for a download.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_TalkUIItem : MonoBehaviour {
	
	public UILabel typeNameLabel;
	public UILabel actionValueLabel;
	public UISprite bgSprite;
	
	[HideInInspector]
	public bool isGirlActive_ = false;		// 是否女友主动

	[HideInInspector]
	public int typeId_ = -1;				// Talk_ManActive_Config or Talk_GirlActive_Config 的 大类Id
		
	/// <summary>
	/// OK handler of the not-enough-action dialog. It closes the talk UI, flags the shortage on
	/// UIManager and opens the shop, then returns true to the dialog.
	/// </summary>
	private bool OnOkToBuyAction()
	{
		UI_Talk_CloseBtn.CloseTalk();
		UIManager.Instance.IsActionValueNotEnough_ = true;
		UI_Button_Shop.OpenShop();
		return true;
	}
	
	// 卡片按钮事件
	void OnItemClick()
	{
		// The cost is read from a different Player value depending on who starts the talk.
		int needAction = 0;
		if(isGirlActive_)
		{
			needAction = Player.Instance.talkGirlActiveNeedActionValue_.Value;
		}
		else
		{
			needAction = Player.Instance.talkManActiveNeedActionValue_.Value;
		}
		
		// 行动力不足
		if(Player.Instance.actionValue_.Value < needAction)
		{
			UIManager.Instance.infoDialogPanel.textLabel.localizeText = "info_small_game_not_enough_action_num";
			UIManager.Instance.infoDialogPanel.Show();
			UIManager.Instance.infoDialogPanel.OnOkFunc = OnOkToBuyAction;
			
			return;
		}
		
		// GirlActive and ManActive leave isGirlActive_ unchanged, so exactly one of these two
		// branches runs.
		if(isGirlActive_)
		{
			GirlActive();
		}
		
		if(!isGirlActive_)
		{
			ManActive();
		}
		
		// 关闭滚动条
		UIManager.Instance.talkScrollTab.rootForBounds.gameObject.SetActive(false);
	}
	
	void GirlActive()
	{
		UIManager.Instance.talkStandByObj.SetActive(false);
		UIManager.Instance.talkGirlActivePanel.Show();
		UIManager.Instance.talkManActivePanel.Hide();

		// 只限制随机(2)
		List<int> rndList = Talk_GirlActive_Config.typeBigIdDict_[typeId_];
		Talk_GirlActive_Config randCf = null;
		// Makes up to rndList.Count random picks with replacement, so one big id can be tried
		// twice and another never. Each pick builds the config id as bigId * 10 plus the relation
		// value; for example, big id 12 at relation 3 gives 123.
		for(int rndId=0;rndId<rndList.Count;rndId++)
		{
			// 随机一个问话idx
			int idx = Random.Range(0, rndList.Count);
			// 根据该idx得到问话的大ID
			int bigId = rndList[idx];
			// 根据大id跟当前亲密度计算出问话ID
			int confId = bigId * 10 + Player.Instance.curRelationValue_.Value;
			if(Talk_GirlActive_Config.dict_.ContainsKey(confId))
			{
				randCf = Talk_GirlActive_Config.dict_[confId];
				break;
			}
		}
		// When no pick matched, the panels have already been switched and no achievement is
		// counted.
		if(randCf == null) {
			return;
		}
		
		UI_TalkGirlActivePanel girlPanel = UIManager.Instance.talkGirlActivePanel;
		girlPanel.cf = randCf;
		
		girlPanel.girlObject.SetActive(true);
		girlPanel.bodyLabel.localizeText = randCf.body_;

		// Tries pak type 1 first. If that pak exists but cannot be accessed, it tries type 2. If
		// type 2 exists but cannot be accessed either, it shows a download dialog that loads the
		// audio afterwards, and it returns before the achievement step. A missing type 1 entry
		// logs an error and returns.
		PakResConfig pakCf = PakManager.Instance.FindZipName_ByTalkMp3_GirlActive(1, randCf.BigIdStr, randCf.BigIdStr);
		if(pakCf != null)
		{
			if(pakCf.GetCanAccess())
			{
				load_mp3_talk_girl_active_ques_from_pak(randCf, pakCf);
			}
			else
			{
				
				PakResConfig sliceCf = PakManager.Instance.FindZipName_ByTalkMp3_GirlActive(2, randCf.BigIdStr, randCf.BigIdStr);
				if(sliceCf != null)
				{
					if(sliceCf.GetCanAccess())
					{
						load_mp3_talk_girl_active_ques_from_pak(randCf, sliceCf);
					}
					else
					{
						PakManager.Instance.ShowDownLoadSliceDlg(sliceCf, ()=>
						{
							load_mp3_talk_girl_active_ques_from_pak(randCf, sliceCf);
						});
						return;
					}
				}
				else
				{
					return;
				}
			}
		}
		else
		{
			LConsole.LogError("zip包内找不到talk girl active mp3文件 ： " + randCf.BigIdStr);
			return;
		}
				
		
		// 成就逻辑：开始聊天
		AchieveLogic();
	}
	
	void load_mp3_talk_girl_active_ques_from_pak(Talk_GirlActive_Config cf, PakResConfig pakCf)
	{
		// For BigIdStr "12" this gives "TalkMp3/GirlActive/12/12.bundle".
		string path = "TalkMp3/GirlActive/" + 
						cf.BigIdStr + "/" + cf.BigIdStr + ".bundle";
		
		MWWW w = pakCf.GetMWWW(path);
		// The callback is registered before Begin so that the result is not missed.
		w.RegisterOnResultAssetBundle(OnAssetBundle_mp3);
		w.Begin();
	}
	
	// 播放语音和视频
	void OnAssetBundle_mp3(AssetBundle assetBundle, string www)
	{
		UI_TalkGirlActivePanel panel = UIManager.Instance.talkGirlActivePanel;
		AudioClip clip = assetBundle.mainAsset as AudioClip;

		float clipLen = clip.length;
		
		// Turns the clip length into the integer that names the talk video, so the video is chosen
		// by the length of the voice.
		int duration = ConfigUtil.GetOggPathFromTime(clipLen); 
		
		string subPath = Player.Instance.clothingConfig_.clothingPath_.Value;
		// oggPath is only logged; PlayOggTalk receives the sub path and the duration separately.
		string oggPath = "Ogg_Talk/" + subPath + "/" + duration.ToString() + ".ogg";
		LConsole.Log("女友发起的聊天-问题 ： " + oggPath);
		
		// 播放视频
		UIManager.Instance.moviePlayer.PlayOggTalk(subPath, duration.ToString());
		
		// 播放语音
		UIManager.Instance.voiceAudio_SingleShot.PlayOneShot(clip, Player.Instance.audioVoiceVolume_);

		// 播放按钮出现动画
		panel.AutoShowButton(clipLen, assetBundle);
	}
	
	// 男友发起的聊天
	void ManActive()
	{
		UIManager.Instance.talkStandByObj.SetActive(false);

		UIManager.Instance.talkGirlActivePanel.Hide();
		UIManager.Instance.talkManActivePanel.Show();
		
		// 只限制随机(1)
		List<int> rndList = Talk_ManActive_Config.typeDict_[typeId_];
		
		// 随机一个
		int idx = Random.Range(0, rndList.Count);
		int revTypeId = rndList[idx];
		Talk_ManActive_Config cf = Talk_ManActive_Config.dict_[revTypeId];
		
		UI_TalkManActivePanel manPanel = UIManager.Instance.talkManActivePanel;
		manPanel.cf = cf;
		
		manPanel.playerBodyLabel.localizeText = cf.body_;
		
		// Clears any reply text left over from a previous talk.
		manPanel.girlBodyLabel.text = string.Empty;
		
		// 成就逻辑：开始聊天
		AchieveLogic();
	}
	
	// 成就逻辑：开始聊天
	void AchieveLogic()
	{
		++AchievementManager.Instance.conditionDict_["talk"].Value;
	}

}
