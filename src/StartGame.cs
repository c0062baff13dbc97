using UnityEngine;

/// <summary>
/// Driver of the start scene: holds its panels, loads the config tables once per process (again
/// after a backup is restored), and counts the packs still being unzipped, which the start button
/// waits for.
/// </summary>
public class StartGame : MonoBehaviour
{
	public UI_LoadSavePanel loadSavePanel;
	public UI_StartGame_InfoDialog infoDialog_;
	public UI_StartGame_WeiXinJiaoYouPanel weiXinJiaoYouPanel_;
	public UI_DownLoadPanel downLoadPanel_;

	private static StartGame instance_ = null;
	public static StartGame Instance
	{
		get
		{
			return instance_;
		}
	}

	// 等待解压的资源包数量
	private static int waitForGoodConfig_ = 0;
	public static int WaitForGoodConfig
	{
		get
		{
			return waitForGoodConfig_;
		}
	}

	public static void AddWaitForGoodConfig()
	{
		waitForGoodConfig_++;
	}

	public static void DecWaitForGoodConfig()
	{
		waitForGoodConfig_--;
	}

	/// <summary>
	/// Loads every table unless Player.hasLoadConfig_ says they are loaded (restoring a backup clears
	/// it). The Localization table comes first: some tables read localized texts.
	/// </summary>
	public static void LoadConfig()
	{
		if(Player.Instance.hasLoadConfig_)
		{
			return;
		}

		LConsole.Log("加载配置表");
		Localization.instance.currentLanguage = "cn";

		RechargeConfig.Load();
		RechargeCutConfig.Load();
		PeachTreeConfig.Load();
		MoneyTreeConfig.Load();
		WishCoinConfig.Load();
		WishAwardConfig.Load();
		RelationConfig.Load();
		SmallGameConfig.Load();
		Talk_GirlActive_Config.Load();
		Talk_ManActive_Config.Load();
		ItemConfig.Load();
		GoodConfig.Load();
		ClothingChangeConfig.Load();
		DateConfig.Load();
		LevelUpAwardConfig.Load();
		GirlEventConfig.Load();
		ActivityConfig.Load();
		AchievementConfig.Load();
		LockConfig.Load();
		HelpConfig.Load();
		PakResConfig.Load();	// the pack table (PakManager)

		Player.Instance.hasLoadConfig_ = true;
	}

	void Awake()
	{
		instance_ = this;

		LoadConfig();
	}

	void Start()
	{
		// 面板初始都是隐藏的
		loadSavePanel.gameObject.SetActive(false);
		infoDialog_.gameObject.SetActive(false);
		weiXinJiaoYouPanel_.gameObject.SetActive(false);
		downLoadPanel_.gameObject.SetActive(false);

		UI_DownLoadPanel.InitPanel(downLoadPanel_);
		loadSavePanel.CreateUI();
	}

	void Update()
	{
		// 开始界面也要继续下载和解压资源包
		PakManager.Instance.Update();
		ZipEventQueueManager.Instance.Update();
	}
}
