/*
 * Sets up the main scene. Awake resets scene flags and runs one-time setup only while
 * Player.isStartUp_ is true. It then either opens the save or reads only the volume, and asks for
 * the server time so that login_count rises at most once per calendar day. Start plays music,
 * queries first-recharge status, schedules game activation and requests the free wish coin, whose
 * first change may open the wish panel once a day. Update ticks many managers each frame and
 * handles Escape: it pops panels outside the tutorial and needs a double press to quit inside it.
 * Pausing saves only outside the tutorial.
 */
using LoveGirl;
using System;
using System.Collections;
using System.Text;
using UnityEngine;

/// <summary>
/// Lives in the main scene, so Awake and Start run again on every return to it, not just at launch.
/// </summary>
public class MainGame : MonoBehaviour
{

	/// <summary>
	/// Ticked from Update every frame; nothing else in this class touches it.
	/// </summary>
	CheckShowActivityButton checkShowActivityButton_ = new CheckShowActivityButton();

	/// <summary>
	/// Player.isStartUp_ is read several times below and only cleared near the end, so every
	/// first-launch step must stay above that assignment.
	/// </summary>
	void Awake()
	{

		// 从游戏返回主界面也需要显示等待界面
		UIManager.Instance.isEnableSingleShot_ = false;

		// 不管是不是从主菜单过来的，从游戏主界面返回都认为游戏已经开始了
		Player.Instance.hasPlayGame_ = true;
		LConsole.Log("开机随机创建角色名称 guid ： " + Player.Instance.roleName_.Value);

		// 从home键返回之后，这个标志的默认值应该是true
		JumpController.showLoading_ = true;
		JumpController.loadingTime_ = 2f;

		Screen.orientation = ScreenOrientation.Portrait;

		Localization.instance.currentLanguage = "cn";

		// 设置随机种子
		UnityEngine.Random.seed = Environment.TickCount;

		Player.Instance.isInMainScene_ = true;

		// 不管是第一次还是从游戏主界面home键返回，都需要初始化一些窗口的数据，并不需要初始化显示
		if (Player.Instance.isStartUp_)
		{
			// These run only on the first entry after launch; returning from a mini-game or the
			// home key skips them and keeps the existing player state.
			StartGame.LoadConfig();
			Player.Instance.Init();
			AchievementManager.Instance.InitTagName();
			Player.Instance.Init_Property_CallBack();
			Player.Instance.SetDefaultValue();
			PakManager.Instance.RegisterAsyncDownLoadCallBack();
		}

		// 解锁列表必须在读取存档之前清除掉，否则将会导致读取存档时候计算解锁衣物库存错误
		foreach (var item in LockConfig.dict_)
		{
			item.Value.itemObjectList_.Clear();
		}
		InitUI_RechargePanel();
		Init_DownLoadPanel();

		// 有这个字段表示，是第一次开启游戏
		if (Player.Instance.isStartUp_)
		{
			Player.Instance.SetClothingDefaultBuy();
		}

		// Captured before LoadGame runs, so OnLoginServerTime_Error sees whether the save was
		// empty at launch, not after loading.
		isSaveEmpty_ = SaveManager.Instance.IsSaveEmpty();

		// LoadGame sets hasLoadSave_, so the save is opened at most once per process; every later
		// entry only restores the volume.
		if (Player.Instance.isStartUp_ && !Player.Instance.hasLoadSave_)
		{
			LoadGame();
		}
		else
		{
			SaveManager.Instance.Read_Volume();
		}

		// The online and offline branches differ only in the final argument passed to
		// GetCurrentTime (3 versus 1). In both, an empty Tag_LastSaveTime selects
		// OnFirstGetServerTime, and any stored value selects On_MoneyTree_GetCurrentTime.
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			string lastSaveTime = SecurityPrefs.GetString(SaveManager.Tag_LastSaveTime, string.Empty);

			if (lastSaveTime == string.Empty)
			{
				// 第一次进入游戏
				LConsole.LogWarning("第一次进入游戏，需要保存一个时间，用来计算行动值");
				ServerTimeReRequestOnError.GetCurrentTime(new ServerTime.ServerTimeResult(OnFirstGetServerTime), 3);

				UIManager.Instance.addActionValueButton_.SetFirstTime();
			}
			else
			{
				// 先从服务器获取时间
				ServerTimeReRequestOnError.GetCurrentTime(new ServerTime.ServerTimeResult(On_MoneyTree_GetCurrentTime), 3);
			}
		}
		else
		{
			string tmpLastSaveTime = SecurityPrefs.GetString(SaveManager.Tag_LastSaveTime, string.Empty);

			if (tmpLastSaveTime == string.Empty)
			{
				// 第一次进入游戏
				LConsole.LogWarning("第一次进入游戏，需要保存一个时间，用来计算行动值");
				ServerTimeReRequestOnError.GetCurrentTime(new ServerTime.ServerTimeResult(OnFirstGetServerTime), 1);

				UIManager.Instance.addActionValueButton_.SetFirstTime();
			}
			else
			{
				ServerTimeReRequestOnError.GetCurrentTime(new ServerTime.ServerTimeResult(On_MoneyTree_GetCurrentTime), 1);
			}
		}

		// The flag is cleared before the coroutine starts, so it runs once per return. The
		// coroutine is started by its name string, so renaming AfterSmallGameCoroutine would
		// silently stop it.
		if (Player.Instance.isFromSmallGame_)
		{
			Player.Instance.isFromSmallGame_ = false;
			StartCoroutine("AfterSmallGameCoroutine");
		}

		if (HelpManager.Instance.nextIsEvent_4_)
		{
			HelpManager.Instance.ShowEvent_4();
		}

		// Reset first so the effect plays only once, even if the scene is entered again.
		if (HelpManager.Instance.is_event_4_show_sub_effect_)
		{
			HelpManager.Instance.is_event_4_show_sub_effect_ = false;
			UIManager.Instance.playerStateChangeEffect.Change_Sub();
		}

		if (Player.Instance.isStartUp_)
		{
			CheckGameApkUpdate.Instance.Check();
		}

		// Assigned with = on every Awake, which replaces any earlier handler instead of stacking
		// copies. The request itself is sent only at launch.
		RequestFirstTimeRecharge.Instance.onIsFirstTimeRechargeChange_Lock_ =
			new RequestFirstTimeRecharge.OnIsFirstTimeRechargeFinishChangeDelegate(
				AchievementManager.Instance.On_FirstTimeRecharge_Change_Lock);

		if (Player.Instance.isStartUp_)
		{
			RequestFirstTimeRecharge.Instance.Request();
		}

		// After this, later entries to the scene take the non-startup branches above.
		Player.Instance.isStartUp_ = false;
		// Restores the setting switched off at the top of Awake, once setup is done.
		UIManager.Instance.isEnableSingleShot_ = true;

		RefreshUIAfterLoadSave();

		UI_AccessorManager.Instance.ShowDebugInfo();




	}

	bool isSaveEmpty_ = false;

	/// <summary>
	/// The diamond value from the save can be overwritten when IPay reports an amount; see
	/// OnMoneyResult.
	/// </summary>
	public void LoadGame()
	{
		SaveManager.Instance.Open();
		Player.Instance.hasLoadSave_ = true;

		IPay.GetMoney(new IPay.MoneyResult(OnMoneyResult));
	}

	/// <summary>
	/// A null timeObj means the time request failed. Any other object is cast straight to DateTime,
	/// so a non-DateTime value would throw here.
	/// </summary>
	private void On_MoneyTree_GetCurrentTime(object timeObj)
	{
		if (timeObj != null)
		{
			DateTime currentTime = (DateTime)timeObj;
			Player.Instance.moneyTree_.UpdateTime(currentTime);

			OnLoginServerTime_Done(currentTime);
		}
		else
		{
			LConsole.LogError("摇钱树，开始游戏，同步时间失败");
			OnLoginServerTime_Error();
		}
	}

	/// <summary>
	/// Used only when Tag_LastSaveTime was empty. It stores the server time through SaveManager,
	/// then counts the login like the normal path.
	/// </summary>
	private void OnFirstGetServerTime(object currentTime)
	{
		if (currentTime != null)
		{
			LConsole.Log("### 第一次保存领取行动值的时间 : " + ((DateTime)currentTime).ToString());
			SaveManager.SaveDateTime((DateTime)currentTime);
			OnLoginServerTime_Done((DateTime)currentTime);
		}
		else
		{
			LConsole.LogError("第一次进入游戏，设置时间点错误");
			OnLoginServerTime_Error();
		}

	}

	/// <summary>
	/// login_count rises when no last login is stored, or when the current date is later than the
	/// stored one. For example, a launch at 23:50 and another at 00:10 the next day count twice,
	/// while two launches on the same day count once.
	/// </summary>
	void OnLoginServerTime_Done(DateTime currentTime)
	{
		// Reads and writes the key Tag_LastLoginTime, the empty string. That is a different key
		// from Tag_LastSaveTime, which chooses which callback runs.
		string lastLoginDate = SecurityPrefs.GetString(SaveManager.Tag_LastLoginTime, string.Empty);

		if (lastLoginDate != string.Empty)
		{
			DateTime lastLoginTime = SaveManager.ConvertStringToDateTime(lastLoginDate);
			// Only the date parts are compared. A stored date later than the server date, for
			// instance after a clock change, adds nothing but is still overwritten below.
			if (currentTime.Date > lastLoginTime.Date)
			{
				AchievementManager.Instance.conditionDict_["login_count"].Value += 1;
			}
		}
		else
		{
			AchievementManager.Instance.conditionDict_["login_count"].Value += 1;
		}

		string currentTimeDate = SaveManager.ConvertDateTimeToString(currentTime);
		SecurityPrefs.SetString(SaveManager.Tag_LastLoginTime, currentTimeDate);

		// The new login time is written to disk only when Player allows saving.
		if (Player.Instance.CheckCanSave())
		{
			SecurityPrefs.Save();
		}
	}

	/// <summary>
	/// Without a server time, the login is counted only when the save was empty at launch, so a
	/// fresh install still gets its first count.
	/// </summary>
	void OnLoginServerTime_Error()
	{
		LConsole.LogError("获取登陆时间错误");

		if (isSaveEmpty_)
		{
			AchievementManager.Instance.conditionDict_["login_count"].Value++;
		}
	}

	/// <summary>
	/// Any negative value means failure and leaves the current diamonds unchanged. Zero is a valid
	/// answer and sets diamonds to 0.
	/// </summary>
	void OnMoneyResult(int money)
	{
		if (money > -1)
		{
			LConsole.Log("从服务器获取到的钻石币 ： " + money);
			Player.Instance.diamondValue_.Value = money;
		}
		else
		{
			LConsole.LogError("从服务器获取钻石币失败！");
		}
	}

	/// <summary>
	/// The body is decoded as UTF-8 and compared exactly to "true"; any other text, including error
	/// pages or different casing, is treated as already recharged. recharge_count is raised to 1
	/// only when it is still 0 or less, so repeated answers do not inflate it.
	/// </summary>
	private void OnIsFirst(byte[] data, string www)
	{
		string result = Encoding.UTF8.GetString(data);
		if (result != "true")
		{
			Debug.Log("已经充值过，没有新手优惠了");

			if (AchievementManager.Instance.conditionDict_["recharge_count"].Value <= 0)
			{
				AchievementManager.Instance.conditionDict_["recharge_count"].Value++;
				SecurityPrefs.SetInt("pay_first", 0);
			}

			Player.Instance.isFirstRecharege_ = false;
		}
		else
		{
			LConsole.Log("############ 服务器 - 还没有充值过");
			Player.Instance.isFirstRecharege_ = true;
		}
	}

	void RefreshUIAfterLoadSave()
	{

	}

	/// <summary>
	/// WaitForSeconds uses scaled time, so a changed Time.timeScale stretches or shortens the 1.5 s
	/// delay.
	/// </summary>
	IEnumerator AfterSmallGameCoroutine()
	{

		yield return new WaitForSeconds(1.5f);
		// 小游戏的统计优惠应该在小游戏之后领取
		Player.Instance.AfterSmallGame();
	}


	/// <summary>
	/// Called by name through Invoke, 2 s after Start. It uses the same heart level threshold of 4
	/// that DelayCheck_WishPanel uses to unlock the wish pool.
	/// </summary>
	private void DelayActiveGame()
	{
		LConsole.Log("首先检查是否需要激活游戏");
		if (Player.Instance.heartLevel_.Value >= 4)
		{
			CheckGameActive.Instance.ActiveGame();
		}

	}

	void InitUI_RechargePanel()
	{
		UIManager.Instance.rechargePanel.CreateUI();
	}

	void Init_DownLoadPanel()
	{
		UI_DownLoadPanel downLoadPanel = UIManager.Instance.downLoadPanel_;
		UI_DownLoadPanel.InitPanel(downLoadPanel);
	}

	/// <summary>
	/// Runs after Awake, so isStartUp_ is already false here; everything below happens on every
	/// entry to the scene.
	/// </summary>
	void Start()
	{
		// ++ 统计情人谷的音乐音量
		UIManager.Instance.loopAudio.volume = Player.Instance.audioMusicVolume_;
		UIManager.Instance.audioManager_.PlayMusic(
			UIManager.Instance.audioReferenceList_.InGame_);
		string url = MWWW.SERVERADDR + "u3d/pay/order!isFirst.jsp";

		MWWW.Request(url, null).RegisterOnResultByte(new MWWW.WWWResultByte(OnIsFirst)).Begin();


		// When the key is absent, the factor defaults to 1.
		float firstPayDiscount = SecurityPrefs.GetFloat("FirstPayDiscount", 1f);
		LConsole.Log("实际的第一次支付优惠 ： " + firstPayDiscount);
		Player.Instance.helpRechargeFactor_.Value = firstPayDiscount;

		Invoke("DelayActiveGame", 2f);


		// The flag and timestamp must be set before the request so that OnFreeWishCoinChange can
		// recognise the reply. The = also replaces any earlier OnValueChange handler.
		isRequestingWishCoinWhenStartUp_ = true;
		Player.Instance.freeCoinCount_.OnValueChange
			= new PropertyCrypt<int>.ValueChangeDelegate(this.OnFreeWishCoinChange);
		requestWishCoinTime_ = System.DateTime.Now;
		WishAwardProcess.RequestFreeWishChance();

		PeachTreeGiveWateringCount();
	}

	bool isRequestingWishCoinWhenStartUp_;
	System.DateTime requestWishCoinTime_;


	/// <summary>
	///解锁许愿币后，弹出许愿池面板，或弹出激活消耗对话框
	/// 
	/// 1. 在第三次引导之前，不能弹出
	/// 2. 只有可以激活游戏时者才显示许愿币面板
	/// 3. 第一次出来的情况
	/// 4. 一天只出现一次
	/// </summary>
	private void OnFreeWishCoinChange(
			PropertyCrypt<int> sender, int oldValue, int newValue)
	{
		if (!this.isRequestingWishCoinWhenStartUp_)
		{
			return;
		}
		isRequestingWishCoinWhenStartUp_ = false;
		System.TimeSpan t =
				System.DateTime.Now - requestWishCoinTime_;
		if (t.TotalSeconds > 30)
		{
			return;
		}

		this.DelayCheck_WishPanel();
	}


	/// <summary>
	/// 桃树每天浇水数量
	/// </summary>
	private void PeachTreeGiveWateringCount()
	{
		string lastGivenTimeStr
			= SecurityPrefs.GetString("PeachTreeCurrent_LastTimeGiveWatering", string.Empty);
		bool giveWatering = false;
		if (lastGivenTimeStr == string.Empty)
		{
			giveWatering = true;
			this.SavePeachTreeGiveWateringLastTime();
		}
		else
		{
			DateTime lastGivenTime = SaveManager.ConvertStringToDateTime(lastGivenTimeStr);

			DateTime currentTime = System.DateTime.Now;
			// Compares the calendar date, using local device time.
			if (currentTime.Date != lastGivenTime.Date)
			{
				giveWatering = true;
				this.SavePeachTreeGiveWateringLastTime();
			}
		}

		if (giveWatering)
		{
			Player.Instance.peachTreeWateringCount_.Value += Player.Instance.wateringCountPerDay_.Value;
		}
	}

	private void SavePeachTreeGiveWateringLastTime()
	{
		DateTime currentTime = System.DateTime.Now;
		string currentTimeStr = SaveManager.ConvertDateTimeToString(currentTime);
		SecurityPrefs.SetString("PeachTreeCurrent_LastTimeGiveWatering",
				currentTimeStr);
	}

	private void DelayShow_ConsumeActivePanel()
	{
		HelpManager.Instance.ignore_first_event_ = true;
		HelpManager.Instance.ShowEventById(11);
	}

	/// <summary>
	///解锁许愿币后，弹出许愿池面板，或弹出激活消耗对话框
	/// 
	/// 1. 在第三次引导之前，不能弹出
	/// 2. 只有可以激活游戏时者才显示许愿币面板
	/// 3. 第一次出来的情况
	/// 4. 一天只出现一次
	/// </summary>
	private void DelayCheck_WishPanel()
	{
		// 如果引导没有完成，返回吧
		if (!HelpManager.Instance.IsEventFinish(5))
		{
			LConsole.Log("新手引导5没有完成之前，是不会出现许愿池的");
			return;
		}

		// 情侣见面之后才解锁出现
		if (Player.Instance.heartLevel_.Value < 4)
		{
			return;
		}

		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			string lastTimeStr
			= SecurityPrefs.GetString("LastEnter_StartGameScene_Time",
					string.Empty);
			if (lastTimeStr == string.Empty)
			{
				this.ShowWishPanel();
				this.SaveLastEnterStartGameSceneTime();
			}
			else
			{
				DateTime lastTime = SaveManager.ConvertStringToDateTime(
						lastTimeStr);

				DateTime currentTime = System.DateTime.Now;
				if (currentTime.Date != lastTime.Date)
				{
					this.ShowWishPanel();
				}

				this.SaveLastEnterStartGameSceneTime();
			}
		}
	}

	private void ShowWishPanel()
	{
		// With no free coins nothing is shown, yet the caller still marks the day as used.
		if (Player.Instance.freeCoinCount_.Value <= 0)
		{
			return;
		}
		UIManager.Instance.WishPanel.Show();
		UIManager.Instance.infoDialogPanel.textLabel.localizeText
				= "info_wish_2_free_chance";
		UIManager.Instance.infoDialogPanel.Show();
	}


	private void SaveLastEnterStartGameSceneTime()
	{
		DateTime currentTime = DateTime.Now;
		string currentTimeString = SaveManager.ConvertDateTimeToString(currentTime);
		SecurityPrefs.SetString("LastEnter_StartGameScene_Time",
				currentTimeString);
	}

	/// <summary>
	/// Runs every frame. The Escape check runs before the countdown below, so a second press and
	/// the resulting quit happen in the same frame.
	/// </summary>
	void Update()
	{
		AutoBackUpGame.Instance.Update();
		GameTimeManager.Instance.Update();
		MyWWWWithTimeOut_Request.UpdateManageList();
		HelpManager.Instance.Update();
		ServerTimeReRequestOnError.Update();
		Player.Instance.moneyTree_.Update();

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (HelpManager.Instance.HasFinishEvent)
			{
				OnBack_NotInHelpEvent();
			}
			else
			{
				OnBack_InHelpEvent();
			}
		}

		// Double-press logic for the tutorial. The first Escape opens a 0.7 s window. For example,
		// a second press 0.4 s later sets state 2 and quits the game. With no second press, the
		// window expires once the countdown reaches 0 and both states reset.
		if (backToQuit_State_1_)
		{
			backToQuit_Elapsed_ -= Time.deltaTime;
			if (backToQuit_Elapsed_ > 0)
			{
				if (backToQuit_State_2_)
				{
					LConsole.Log("新手引导中双击back键，退出游戏");
					StatisticEvent_SmallGameUtil.Quit();
				}
			}
			else
			{
				backToQuit_State_1_ = false;
				backToQuit_State_2_ = false;
				backToQuit_Elapsed_ = 0;
				LConsole.Log("新手引导中，撤销双击back键");
			}
		}

		// 缓冲异步下载过来的数据
		PakManager.Instance.Update();

		ZipEventQueueManager.Instance.Update();

		this.checkShowActivityButton_.Update();
		LoveGirl.TimerManager.Instance.Update();

		RequestOrderInfo.Instance.Update();
	}

	/// <summary>
	/// Length of the double-press window, in seconds of scaled time.
	/// </summary>
	const float backToQuit_Time_ = 0.7f;
	bool backToQuit_State_1_ = false;
	bool backToQuit_State_2_ = false;
	float backToQuit_Elapsed_ = 0;

	/// <summary>
	/// With the function panel hidden, Escape closes the panel on top of _panelStack_ (its last
	/// element), or opens the function panel when the stack is empty. With the function panel
	/// visible, Escape jumps home. The entry is removed from the stack before Hide is sent.
	/// </summary>
	void OnBack_NotInHelpEvent()
	{
		if (!UIManager.Instance.FunctionPanel.gameObject.activeSelf)
		{
			if (UI_PanelBase._panelStack_.Count > 0)
			{
				GameObject topPanel = UI_PanelBase._panelStack_
						[UI_PanelBase._panelStack_.Count - 1];
				UI_PanelBase._panelStack_.RemoveAt(UI_PanelBase._panelStack_.Count - 1);
				UI_PanelBase ui_panel = topPanel.GetComponent<UI_PanelBase>();
				if (ui_panel != null)
				{
					// Panels with UI_PanelBase hide themselves; plain objects are just
					// deactivated, and the bottom bar is shown again.
					topPanel.SendMessage("Hide", SendMessageOptions.DontRequireReceiver);
				}
				else
				{
					topPanel.SetActive(false);
					UIManager.Instance.bottomBarObj.SetActive(true);
				}

			}
			else
			{
				UIManager.Instance.FunctionPanel.Show();
			}

		}
		else
		{
			UI_FunctionPanel_HomeButton.JumpToHome();
		}
	}

	void OnBack_InHelpEvent()
	{
		LConsole.Log("在新手引导中，按下back按键");
		if (!backToQuit_State_1_)
		{
			backToQuit_State_1_ = true;
			backToQuit_Elapsed_ = backToQuit_Time_;
		}
		else if (backToQuit_State_1_ && backToQuit_Elapsed_ > 0)
		{
			backToQuit_State_2_ = true;
		}
	}

	void PlayRandomMovie()
	{

	}

	/// <summary>
	/// Saves only when pausing outside the tutorial; resuming saves nothing.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			if (HelpManager.Instance.HasFinishEvent)
			{
				LConsole.Log("按下home键，不在新手引导中，保存");
				SaveManager.Instance.Save();
			}
		}

	}

	void OnApplicationFocus(bool focus)
	{
	}


	/// <summary>
	/// Runs after every Update of the frame, so batched saves and level-ups see that frame's
	/// changes.
	/// </summary>
	void LateUpdate()
	{
		BatchSaveController.Instance.LateUpdate();
		BatchLevelUpController.Instance.LateUpdate();
	}

}
