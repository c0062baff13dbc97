/*
 * A Unity singleton component that hands out UI panels and runs full-screen video playback between
 * loading screens. Each panel getter loads its prefab through DynamicUIManager under one of the
 * root objects. When a panel has a companion scroll or roll-tab prefab, the getter links that
 * companion into the panel the first time it loads. For video, PlayMP4 picks an accessible package
 * and shows a random loading panel. When that panel hides, LoadingBeforeMp4, load_mp4 and
 * load_mp4_from_pak fetch a local temp file, and OnResultLocalPath plays it. A coroutine then
 * shows a second loading panel, whose hide runs LoadingAfterMp4. The stages share mp4Path_,
 * __mp4_path__ and onMp4Finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// These are the parents for lazily loaded panels. Most panels go under mainPanelRoot_. The
    /// heart level-up effect and the consume panel go under commonPanelRoot_. The activity, wish,
    /// peach tree and money tree panels go under mainRoot_.
    /// </summary>
    public GameObject mainPanelRoot_;
    public GameObject mainRoot_;
    public GameObject commonRoot_;
    public GameObject commonPanelRoot_;
    public Transform effectCameraTrans_;
    public Camera UI_Main_Camera_;


    public GameObject scroll_date_view_port_bottom_right_;   // 约会滚动，右下角定点
    public GameObject scroll_date_view_port_top_left_;       // 约会滚动，左上角定点

    public List<UI_DateItem> dateItemList_ = new List<UI_DateItem>();   // 约会滚动的元素列表

    /// <summary>
    /// Each panel getter follows the same pattern: it loads the prefab under its root only if
    /// DynamicUIManager has not loaded it yet, then fetches the loaded object and its component.
    /// Repeated reads therefore return the same instance until the prefab is unloaded.
    /// </summary>
    public UI_PlayerStatePanel PlayerStatePanel
    {
        get
        {
            // 动态加载
            if (!DynamicUIManager.Instance.IsPrefabLoaded("UI_PlayerStatePanel"))
            {
                DynamicUIManager.Instance.LoadPrefab("UI_PlayerStatePanel", mainPanelRoot_);
            }

            GameObject retObj = DynamicUIManager.Instance.GetPrefab("UI_PlayerStatePanel");
            UI_PlayerStatePanel retScript = retObj.GetComponent<UI_PlayerStatePanel>();

            return retScript;
        }
    }

    public UI_FunctionPanel FunctionPanel
    {
        get
        {
            // 动态加载
            if (!DynamicUIManager.Instance.IsPrefabLoaded("UI_FunctionPanel"))
            {
                DynamicUIManager.Instance.LoadPrefab("UI_FunctionPanel", mainPanelRoot_);
            }

            GameObject retObj = DynamicUIManager.Instance.GetPrefab("UI_FunctionPanel");
            UI_FunctionPanel retScript = retObj.GetComponent<UI_FunctionPanel>();

            return retScript;
        }

    }
    public UI_InteractivePanel InteractivePanel
    {
        get
        {
            // 动态加载
            if (!DynamicUIManager.Instance.IsPrefabLoaded("UI_InteractivePanel"))
            {
                DynamicUIManager.Instance.LoadPrefab("UI_InteractivePanel", mainPanelRoot_);
            }

            GameObject retObj = DynamicUIManager.Instance.GetPrefab("UI_InteractivePanel");
            UI_InteractivePanel retScript = retObj.GetComponent<UI_InteractivePanel>();

            return retScript;
        }
    }
    public UI_DatePanel DatePanel
    {
        get
        {
            // This flag is set only on the read that loads the scroll prefab, so the wiring below
            // runs once per load rather than on every access.
            bool hasAddedDateScroll = false;

            // 动态加载
            if (!DynamicUIManager.Instance.IsPrefabLoaded("UI_DatePanel"))
            {
                DynamicUIManager.Instance.LoadPrefab("UI_DatePanel", mainPanelRoot_);
            }

            if (!DynamicUIManager.Instance.IsPrefabLoaded("UI_Scroll_Date"))
            {
                hasAddedDateScroll = true;
                DynamicUIManager.Instance.LoadPrefab("UI_Scroll_Date", null);
            }

            GameObject retObj = DynamicUIManager.Instance.GetPrefab("UI_DatePanel");
            UI_DatePanel retScript = retObj.GetComponent<UI_DatePanel>();

            // 约会滚动动态加载后，要初始化
            if (hasAddedDateScroll)
            {
                GameObject scrollPanel = DynamicUIManager.Instance.GetPrefab("UI_Scroll_Date");

                // The panel reaches the scroll, its item grid and its camera position helper
                // through these fields, which are filled only here.
                retScript.scrollPanel = scrollPanel;

                UI_DateScroll dateScrollScirpt = scrollPanel.GetComponent<UI_DateScroll>();
                retScript.dateItemGrid = dateScrollScirpt.dateItemGrid;
                retScript.help_show_level2_cam_pos_ = dateScrollScirpt.help_show_level2_cam_pos;

                UIViewport viewPort = scrollPanel.GetComponent<UIViewport>();
                // The viewport's camera and corners come from this manager's inspector fields, so
                // both corner objects must be assigned or this block throws.
                viewPort.sourceCamera = UI_Main_Camera_;
                viewPort.topLeft = scroll_date_view_port_top_left_.transform;
                viewPort.bottomRight = scroll_date_view_port_bottom_right_.transform;

                // 裁剪参数设置后，才设置socre01的值
                UI_DateScroll.InitUI_Date(retScript.dateItemGrid);
            }

            return retScript;
        }
    }
    public UI_LuckyPanel LuckyPanel
    {
        get
        {
            // 动态加载
            if (!DynamicUIManager.Instance.IsPrefabLoaded("UI_LuckyPanel"))
            {
                DynamicUIManager.Instance.LoadPrefab("UI_LuckyPanel", mainPanelRoot_);
            }

            GameObject retObj = DynamicUIManager.Instance.GetPrefab("UI_LuckyPanel");
            UI_LuckyPanel retScript = retObj.GetComponent<UI_LuckyPanel>();

            return retScript;
        }

    }
    public UI_ProfilePanel ProfilePanel
    {
        get
        {
            // 动态加载
            if (!DynamicUIManager.Instance.IsPrefabLoaded("UI_ProfilePanel"))
            {
                DynamicUIManager.Instance.LoadPrefab("UI_ProfilePanel", mainPanelRoot_);
            }

            GameObject retObj = DynamicUIManager.Instance.GetPrefab("UI_ProfilePanel");
            UI_ProfilePanel retScript = retObj.GetComponent<UI_ProfilePanel>();

            return retScript;
        }

    }

    public UI_SmallGamePanel SmallGamePanel
    {
        get
        {
            // As with the date scroll, the roll tab is set up only on the read that actually loads
            // it.
            bool hasAddSmallGameRollTab = false;

            // 动态加载
            if (!DynamicUIManager.Instance.IsPrefabLoaded("UI_SmallGamePanel"))
            {
                DynamicUIManager.Instance.LoadPrefab("UI_SmallGamePanel", mainPanelRoot_);
            }

            if (!DynamicUIManager.Instance.IsPrefabLoaded("SmallGameRollTab"))
            {
                hasAddSmallGameRollTab = true;

                DynamicUIManager.Instance.LoadPrefab("SmallGameRollTab", null);
            }

            GameObject retObj = DynamicUIManager.Instance.GetPrefab("UI_SmallGamePanel");
            UI_SmallGamePanel retScript = retObj.GetComponent<UI_SmallGamePanel>();

            if (hasAddSmallGameRollTab)
            {
                GameObject rollTabObj = DynamicUIManager.Instance.GetPrefab("SmallGameRollTab");
                RollTab rollTabScript = rollTabObj.GetComponent<RollTab>();
                smallGame_RollTab_ = rollTabScript;

                UI_SmallGameRollTab.InitUI_SmallGamePanel();
            }

            return retScript;
        }
    }

    public UI_LoadingPanel RandomLoadingPanel
    {
        get
        {
            // Random.Range with int bounds excludes the maximum, so modeSeed is 0 or 1 and each
            // loading panel is picked about half the time.
            int modeSeed = UnityEngine.Random.Range(0, 2);

            if (modeSeed == 0)
            {
                return loadingPanel_1;
            }
            else
            {
                return loadingPanel_2;
            }
        }
    }

    public UI_InteractiveRollPanel RollPanel_Interactive
    {
        get
        {
            bool hasAddInteractiveRollTab = false;

            // 动态加载
            if (!DynamicUIManager.Instance.IsPrefabLoaded("UI_InteractiveRollPanel"))
            {
                DynamicUIManager.Instance.LoadPrefab("UI_InteractiveRollPanel", mainPanelRoot_);
            }

            if (!DynamicUIManager.Instance.IsPrefabLoaded("InteractiveRollTab"))
            {
                hasAddInteractiveRollTab = true;

                DynamicUIManager.Instance.LoadPrefab("InteractiveRollTab", null);
            }

            GameObject retObj = DynamicUIManager.Instance.GetPrefab("UI_InteractiveRollPanel");
            UI_InteractiveRollPanel retScript = retObj.GetComponent<UI_InteractiveRollPanel>();

            if (hasAddInteractiveRollTab)
            {
                GameObject rollTabObj = DynamicUIManager.Instance.GetPrefab("InteractiveRollTab");
                RollTab rollTabScript = rollTabObj.GetComponent<RollTab>();
                // The roll tab reports to the panel's object through notifyObj. This link is made
                // only when the tab is freshly loaded.
                rollTabScript.notifyObj = retObj;
                // Stored so the BlockUI setter can turn rolling on or off for this tab.
                rollTab_interactive_ = rollTabScript;

                UI_InteractiveRollTab.InitUI_InteractiveRoll();
            }
            return retScript;
        }
    }

    public UI_AchievementPanel AchievementPanel
    {
        get
        {
            bool hasAchievementScroll = false;

            // 动态加载
            if (!DynamicUIManager.Instance.IsPrefabLoaded("UI_AchievementPanel"))
            {
                DynamicUIManager.Instance.LoadPrefab("UI_AchievementPanel", mainPanelRoot_);
            }

            if (!DynamicUIManager.Instance.IsPrefabLoaded("UI_Scroll_Achievement"))
            {
                hasAchievementScroll = true;

                DynamicUIManager.Instance.LoadPrefab("UI_Scroll_Achievement", null);
            }

            GameObject retObj = DynamicUIManager.Instance.GetPrefab("UI_AchievementPanel");
            UI_AchievementPanel retScript = retObj.GetComponent<UI_AchievementPanel>();

            if (hasAchievementScroll)
            {
                GameObject scrollPanel = DynamicUIManager.Instance.GetPrefab("UI_Scroll_Achievement");
                retScript.scrollAchievement = scrollPanel;

                UI_Scroll uiScrollScript = scrollPanel.GetComponent<UI_Scroll>();
                // Achievement items are parented under the scroll's rootForBounds, which the panel
                // keeps as its itemGrid.
                retScript.itemGrid = uiScrollScript.rootForBounds;

                // Builds one item per achievement config. Because this runs only on the read that
                // loads the scroll, items are not duplicated on later reads.
                UI_AchievementScroll.InitUI_Achievement(retScript.itemGrid);
            }

            return retScript;
        }
    }

    public UI_LockPanel LockPanel
    {
        get
        {
            bool hasAddRollTab = false;

            // 动态加载
            if (!DynamicUIManager.Instance.IsPrefabLoaded("UI_LockPanel"))
            {
                DynamicUIManager.Instance.LoadPrefab("UI_LockPanel", mainPanelRoot_);
            }
            if (!DynamicUIManager.Instance.IsPrefabLoaded("LockRollTab"))
            {
                hasAddRollTab = true;

                DynamicUIManager.Instance.LoadPrefab("LockRollTab", null);
            }


            GameObject retObj = DynamicUIManager.Instance.GetPrefab("UI_LockPanel");
            UI_LockPanel retScript = retObj.GetComponent<UI_LockPanel>();

            if (hasAddRollTab)
            {
                GameObject rollTabObj = DynamicUIManager.Instance.GetPrefab("LockRollTab");
                RollTab rollTabScript = rollTabObj.GetComponent<RollTab>();
                // Same notifyObj link as the interactive roll tab. lockRollTab_ is also read by
                // BlockUI.
                rollTabScript.notifyObj = retObj;
                lockRollTab_ = rollTabScript;

                UI_LockRollTab lockRollTabScript = rollTabObj.GetComponent<UI_LockRollTab>();
                // Copies a helper reference from the roll tab's script into the panel before the
                // tab is initialized.
                retScript.help9_fix_view_on_video_14_ = lockRollTabScript.help10_fix_view_on_video_14;

                UI_LockRollTab.InitUI_Lock();
            }
            return retScript;
        }
    }

    public UI_ClothingChangePanel ClothingPanel
    {
        get
        {
            bool hasClothingChangeRollTab = false;

            // 动态加载
            if (!DynamicUIManager.Instance.IsPrefabLoaded("UI_ClothingChangePanel"))
            {
                DynamicUIManager.Instance.LoadPrefab("UI_ClothingChangePanel", mainPanelRoot_);
            }

            if (!DynamicUIManager.Instance.IsPrefabLoaded("ClothingChangeRollTab"))
            {
                hasClothingChangeRollTab = true;

                DynamicUIManager.Instance.LoadPrefab("ClothingChangeRollTab", null);
            }

            GameObject retObj = DynamicUIManager.Instance.GetPrefab("UI_ClothingChangePanel");
            UI_ClothingChangePanel retScript = retObj.GetComponent<UI_ClothingChangePanel>();

            if (hasClothingChangeRollTab)
            {
                GameObject rollTabObj = DynamicUIManager.Instance.GetPrefab("ClothingChangeRollTab");
                clothingChangeRollTab_ = rollTabObj.GetComponent<RollTab>();

                // Initialization receives the panel's item prefab and the panel itself.
                UI_ClothingChangeRollTab.InitUI_ClothingChange(retScript.clothingUIItemPrefab,retScript);
            }


            return retScript;
        }
    }

    public UITextureAnimation HeartLevelUpEffect
    {
        get
        {
            // 动态加载
            if (!DynamicUIManager.Instance.IsPrefabLoaded("HeartLevelUpPanel"))
            {
                // Unlike the main panels, this effect loads under the common panel root.
                DynamicUIManager.Instance.LoadPrefab("HeartLevelUpPanel", commonPanelRoot_);
            }

            GameObject retObj = DynamicUIManager.Instance.GetPrefab("HeartLevelUpPanel");
            UITextureAnimation retScript = retObj.GetComponent<UITextureAnimation>();

            return retScript;
        }
    }

    public UI_HelpPanel HelpPanel
    {
        get
        {
            // 动态加载
            if (!DynamicUIManager.Instance.IsPrefabLoaded("HelpPanel"))
            {
                DynamicUIManager.Instance.LoadPrefab("HelpPanel", mainPanelRoot_);
            }

            GameObject retObj = DynamicUIManager.Instance.GetPrefab("HelpPanel");
            UI_HelpPanel retScript = retObj.GetComponent<UI_HelpPanel>();

            return retScript;
        }
    }

    public UI_ConsumePanel ConsumePanel
    {
        get
        {
            // 动态加载
            if (!DynamicUIManager.Instance.IsPrefabLoaded("ConsumePanel"))
            {
                DynamicUIManager.Instance.LoadPrefab("ConsumePanel", commonPanelRoot_);
            }
            GameObject retObj = DynamicUIManager.Instance.GetPrefab("ConsumePanel");
            UI_ConsumePanel retScript = retObj.GetComponent<UI_ConsumePanel>();

            return retScript;
        }
    }

    public UI_ActivityPanel ActivityPanel
    {
        get
        {
            // This panel and the three below it load under mainRoot_ instead of mainPanelRoot_.
            if (!DynamicUIManager.Instance.IsPrefabLoaded("ActivityPanelObj"))
            {
                DynamicUIManager.Instance.LoadPrefab("ActivityPanelObj", mainRoot_);
            }

            GameObject retObj = DynamicUIManager.Instance.GetPrefab("ActivityPanelObj");
            UI_ActivityPanel retScript = retObj.GetComponent<UI_ActivityPanel>();

            return retScript;
        }
    }

    public UI_WishPanel WishPanel
    {
        get
        {
            if (!DynamicUIManager.Instance.IsPrefabLoaded("WishPanelObj"))
            {
                DynamicUIManager.Instance.LoadPrefab("WishPanelObj", mainRoot_);
            }

            GameObject retObj = DynamicUIManager.Instance.GetPrefab("WishPanelObj");
            UI_WishPanel retScript = retObj.GetComponent<UI_WishPanel>();

            return retScript;
        }
    }

    public UI_PeachTreePanel PeachTreePanel
    {
        get
        {
            if (!DynamicUIManager.Instance.IsPrefabLoaded("PeachTreePanelObj"))
            {
                DynamicUIManager.Instance.LoadPrefab("PeachTreePanelObj", mainRoot_);
            }

            GameObject retObj = DynamicUIManager.Instance.GetPrefab("PeachTreePanelObj");
            UI_PeachTreePanel retScript = retObj.GetComponent<UI_PeachTreePanel>();

            return retScript;
        }
    }

    public UI_MoneyTreePanel MoneyTreePanel
    {
        get
        {
            if (!DynamicUIManager.Instance.IsPrefabLoaded("MoneyTreePanelObj"))
            {
                DynamicUIManager.Instance.LoadPrefab("MoneyTreePanelObj", mainRoot_);
            }

            GameObject retObj = DynamicUIManager.Instance.GetPrefab("MoneyTreePanelObj");
            UI_MoneyTreePanel retScript = retObj.GetComponent<UI_MoneyTreePanel>();

            return retScript;
        }
    }

    public UI_FirstTimeRechargePanel FirstTimeRechargePanel
    {
        get
        {
            if (!DynamicUIManager.Instance.IsPrefabLoaded("UI_FirstTimeRechargePanel"))
            {
                DynamicUIManager.Instance.LoadPrefab("UI_FirstTimeRechargePanel", mainPanelRoot_);
            }

            GameObject retObj = DynamicUIManager.Instance.GetPrefab("UI_FirstTimeRechargePanel");
            UI_FirstTimeRechargePanel retScript = retObj.GetComponent<UI_FirstTimeRechargePanel>();

            return retScript;
        }
    }

    public UI_AwardPanel AwardPanel
    {
        get
        {
            if (!DynamicUIManager.Instance.IsPrefabLoaded("UI_AwardPanel"))
            {
                DynamicUIManager.Instance.LoadPrefab("UI_AwardPanel", mainPanelRoot_);
            }

            GameObject retObj = DynamicUIManager.Instance.GetPrefab("UI_AwardPanel");
            UI_AwardPanel retScript = retObj.GetComponent<UI_AwardPanel>();

            return retScript;
        }
    }

    public UI_MainPanel mainPanel;

    public MoviePlayer moviePlayer;

    public UI_AudioVolumePanel volumePanel;

    /// <summary>
    /// The roll-tab fields are hidden in the inspector because the panel getters fill them at
    /// runtime.
    /// </summary>
    [HideInInspector]
    public RollTab smallGame_RollTab_;
    public BubblingController bubblingController;

    public UI_LoadingPanel loadingPanel_1;
    public UI_LoadingPanel loadingPanel_2;

    public UI_InfoDialogPanel infoDialogPanel;


    // 主人物属性变化的粒子效果
    public UI_PlayerState_Change_Effect playerStateChangeEffect;

    [HideInInspector]
    public RollTab rollTab_interactive_;

    public AudioSource loopAudio;
    public AudioSource voiceAudio_SingleShot;
    public AudioSource effectAudio_SingleShot;

    public AudioSource da_zi_Audio_;

    public AudioSource xing_yun_lun_bo_dong;
    public AudioSource xing_yun_lun_zhuan_dong;

    public AudioReferenceList audioReferenceList_;
    public AudioManager audioManager_;


    /// <summary>
    /// PlayMP4 adds callbacks to this multicast delegate. They run once, after the video and its
    /// closing loading screen, and LoadingAfterMp4 then clears the delegate.
    /// </summary>
    public delegate void Mp4FinishDelegate();
    public Mp4FinishDelegate onMp4Finish = null;

    /// <summary>
    /// When false, PlayOneShot returns without playing anything.
    /// </summary>
    [HideInInspector]
    public bool isEnableSingleShot_ = true;

    [HideInInspector]
    public UI_Scroll talkScrollTab;
    [HideInInspector]
    public UI_TalkGirlActivePanel talkGirlActivePanel;
    [HideInInspector]
    public UI_TalkManActivePanel talkManActivePanel;

    [HideInInspector]
    public GameObject talkStandByObj;

    public GameObject bottomBarObj;

    public StateEffect_Flash achievementButtonEffect;

    public GameObject newAchievementNumberObj;
    public UILabel newAchievementNumberLabel;

    [HideInInspector]
    public RollTab lockRollTab_;
    public StateEffect_Flash lockButtonEffect;

    public UI_LockDlg lockDlg;
    public UI_Lock_ActionDlg lock_ActionDlg;
    public UI_InfoDialogPanel newLockDialog;

    public GameObject newLockNumberObj;
    public UILabel newLockNumberLabel;

    public UI_LockRollTab ui_LockRollTabScript_;

    public GameObject imageTextureObj;
    public GameObject actionTextureObj;

    public GameObject dateImageTextureObj;
    public GameObject dateImageRootObj;
    public UILabel dateImageTextLabel;

    public UI_TouchScreenManager uiTouchScreenManager;

    [HideInInspector]
    public RollTab clothingChangeRollTab_;

    /// <summary>
    /// Backing field for BlockUI.
    /// </summary>
    private bool isBlockUI_ = false;

    public GameObject touchObject;
    public GameObject touch_left_obj_;
    public GameObject touch_right_obj_;
    public GameObject touch_up_obj_;
    public GameObject touch_down_obj_;
    public GameObject touch_zoom_in_obj_;
    public GameObject touch_zoom_out_obj_;

    public UI_RechargePanel rechargePanel;

    public PayQueue payQueue;

    public UI_DownLoadPanel downLoadPanel_;

    public UI_RankingPanel rankingPanel_;

    public UI_OrderPanel orderPanel;

    public UIGrid leftButtonsGrid_;

    public GameObject activeGameSuccessTextObj_;

    public UI_Button_AddActionValue addActionValueButton_;

    public UIGrid rightButtonGrid_;

    // 活动开启按钮
    public UI_ActivityOpenButton activityOpenButton_;

    // 下载分片提示面板
    public UI_DownLoadSlicePanel downLoadSliceModalPanel_;

    // 分片下载报错所需面板
    public UI_DownLoadSliceErrorPanel downLoadSliceErrorPanel_;

    // 钻石数量不一致时，所需面板
    public UI_SyncDiamondResultDlg syncDiamondResultDlg_;

    // 作弊提示窗的能量值不足的面板
    public UI_InstructionPanel instructionPanel_;

    [HideInInspector]
    public bool IsGoldNotEnough_ = false;
    [HideInInspector]
    public bool IsActionValueNotEnough_ = false;

    /// <summary>
    /// Set by the first Awake. Instance returns null before any UIManager has woken.
    /// </summary>
    private static UIManager instance_ = null;

    /// <summary>
    /// mp4Path_ holds the requested video name between PlayMP4 and the loading screen's hide.
    /// __mp4_path__ holds the local temp file path from the package loader until LoadingAfterMp4
    /// deletes it.
    /// </summary>
    private string mp4Path_ = string.Empty;
    private string __mp4_path__ = string.Empty;

    public static UIManager Instance
    {
        get
        {
            return instance_;
        }
    }

    private void Awake()
    {
        // Only the first instance registers. A later one logs an error but stays alive, and
        // Instance keeps pointing to the first.
        if (instance_ == null)
        {
            instance_ = this;
        }
        else
        {
            Debug.LogError("UIManager instance_ should be null when Awake() is called!");
        }
    }

    /// <summary>
    /// Checks the first package, then the second, for the video. If one is accessible, a loading
    /// screen is shown and playback starts when it hides; otherwise the second package's download
    /// dialog is shown and playback starts after it completes. No package at all, or no second one
    /// when the first is not accessible, means the download prompt.
    /// </summary>
    public void PlayMP4(string path, Mp4FinishDelegate func) {
        string tmp_path = GetMp4ResPath (path);

        // A null config from lookup 1 means the video is in no package, which goes straight to the
        // download prompt.
        PakResConfig cf = PakManager.Instance.FindZipName_ByMp4 (1, path);
        if (cf != null) {
            if (cf.GetCanAccess ()) {
                UI_LoadingPanel loading = RandomLoadingPanel;
                loading.SetOnDelayHide (LoadingBeforeMp4); 
                loading.Show ();
                // Only one path is pending at a time. A second call before the hide overwrites
                // mp4Path_, while its callback is added alongside the first.
                mp4Path_ = path;
                this.onMp4Finish += func;
            } else {
                var sliceCf = PakManager.Instance.FindZipName_ByMp4 (2, path);
                if (sliceCf != null) {
                    if (sliceCf.GetCanAccess ()) {
                        UI_LoadingPanel loading = RandomLoadingPanel;
                        loading.SetOnDelayHide (LoadingBeforeMp4); 
                        loading.Show ();
                        mp4Path_ = path;
                        this.onMp4Finish += func;
                    } else {
                        // The second package's download dialog gets a callback that starts the
                        // same loading-screen flow once the slices are unpacked. func is captured
                        // here and registered only then.
                        PakManager.Instance.ShowDownLoadSliceDlg (sliceCf, delegate() {
                            LConsole.Log ("播放mp4，分片解压完成-1");
                            this.show_loading_panel_and_load_mp4 (sliceCf, path, func);
                        });
                    }
                } else {
                    // On this path func is never registered, so the caller's callback does not
                    // run.
                    UIManager.Instance.DoYouWantToDownloadFullVersion ();
                }
            }
        } else {
            LConsole.LogError("zip文件里找不到mp4文件 ： " + path);
            UIManager.Instance.DoYouWantToDownloadFullVersion ();
        }
    }

    /// <summary>
    /// This is the continuation after a slice download; it repeats the steps of PlayMP4's
    /// accessible branches.
    /// </summary>
    private void show_loading_panel_and_load_mp4(PakResConfig pakCf, string path, Mp4FinishDelegate func) {
        LConsole.Log ("播放mp4，分片解压完成-2");
        UI_LoadingPanel loading = RandomLoadingPanel;
        loading.SetOnDelayHide (LoadingBeforeMp4); 
        loading.Show ();
        mp4Path_ = path;
        this.onMp4Finish += func;
    }

	public static string GetMp4ResPath(string path)
	{
        // For example, "abc" becomes "MP4/abc.mp4", which is the resource path passed to the
        // package's loader.
        return "MP4/" + path + ".mp4";
	}

    /// <summary>
    /// Runs when the first loading screen hides, using the path that PlayMP4 stored.
    /// </summary>
    private void LoadingBeforeMp4()
    {
        PlayMP4_real(mp4Path_);
    }

    /// <summary>
    /// The callback is cleared before it runs, so the next video starts with an empty list and a
    /// callback that plays another video keeps that video's own callback.
    /// </summary>
    private void LoadingAfterMp4()
    {
        Mp4FinishDelegate finish = onMp4Finish;
        onMp4Finish = null;
        if (finish != null)
        {
            finish();
        }
        // The temp file is deleted after the callbacks run. Clearing the field afterwards leaves
        // it empty for the next video.
        MWWW.DeleteRandomTmpFile(__mp4_path__);
        __mp4_path__ = string.Empty;
    }

    private void PlayMP4_real(string path)
    {
        load_mp4(path);
    }

    /// <summary>
    /// Package access is checked again here at play time rather than reused from PlayMP4. If
    /// neither package is accessible, nothing loads, no movie starts and onMp4Finish stays pending.
    /// </summary>
    private void load_mp4(string path) {
        string tmp_path = GetMp4ResPath(path);

        PakResConfig cf = PakManager.Instance.FindZipName_ByMp4(1, path);
        if (cf != null)
        {
            if (cf.GetCanAccess())
            {
                load_mp4_from_pak(tmp_path, cf);
            }
            else
            {
                PakResConfig sliceCf = PakManager.Instance.FindZipName_ByMp4(2, path);
                if (sliceCf != null && sliceCf.GetCanAccess())
                {
                    load_mp4_from_pak(tmp_path, sliceCf);
                }
            }
        }
        else
        {
            LConsole.LogError("zip文件里找不到mp4文件 ： " + path);
        }
    }

    private void load_mp4_from_pak(string resPath, PakResConfig pakCf)
    {
        MWWW www = pakCf.GetMWWW(resPath);
        // The handler is registered before Begin so it is in place when the loader reports the
        // local temp path.
        www.RegisterOnResultTmpPath(OnResultLocalPath);
        www.Begin();
    }

    private void OnResultLocalPath(string path, string www)
    {
        // Saved so LoadingAfterMp4 can delete the temp file. The second parameter is not used.
        __mp4_path__ = path;
        Debug.Log("play mp4 : " + path);
        // CancelOnInput lets the player stop the movie with a touch. The background color is fully
        // transparent black.
        Handheld.PlayFullScreenMovie(path, new Color(0, 0, 0, 0), FullScreenMovieControlMode.CancelOnInput);
        // The coroutine is started by name, so renaming the method breaks this call without a
        // compile error.
        StartCoroutine("WaitForMp4FinishCoroutine");
    }

    private IEnumerator WaitForMp4FinishCoroutine()
    {
        // Waits for the end of the frame, then shows a second loading screen whose delayed hide
        // runs LoadingAfterMp4, which fires the finish callbacks.
        yield return new WaitForEndOfFrame();
        UI_LoadingPanel myPanel = this.RandomLoadingPanel;
        myPanel.SetOnDelayHide(LoadingAfterMp4);
        myPanel.Show();
    }

    #region bubbleFont

    public void PlayBubbleFont(Hashtable table)
    {
        // Goes through the singleton rather than through this component.
        Instance.bubblingController.ShowBubbling(table);
    }

    #endregion

    // Is UI Can Be Used
    public bool BlockUI
    {
        get
        {
            return isBlockUI_;
        }
        set
        {
            // Rolling is enabled exactly when the UI is not blocked. Only roll tabs already
            // created by the LockPanel and RollPanel_Interactive getters are touched; the null
            // checks skip tabs that are not loaded yet.
            isBlockUI_ = value;
            bool oppositeBlock = !value;

            if (lockRollTab_ != null)
            {
                lockRollTab_.EnableRoll = oppositeBlock;
            }
            if (rollTab_interactive_ != null)
            {
                rollTab_interactive_.EnableRoll = oppositeBlock;
            }
        }
    }

    #region sound

    public void PlayOneShot(AudioClip myClip)
    {
        if (isEnableSingleShot_ == false)
        {
            return;
        }

        LConsole.Log("播放MP3（singleshot） : " + myClip.name);
        // myClip must not be null, because its name is read for the log above. The clip plays at
        // the player's effect volume without stopping clips already playing on this source.
        effectAudio_SingleShot.PlayOneShot(myClip,Player.Instance.audioEffectVolume_);
    }


    #endregion

    public void DoYouWantToDownloadFullVersion(bool willShow) 
    {

    }
    
    public void DoYouWantToDownloadFullVersion()
    {
    }

    private bool OnOk_DownloadFullVersion()
    {
        ADUtils.Recommend();

        return true;
    }

    private bool OnNo_DownloadFullVersion()
    {
        return true;
    }

    public void ShowNoNetworkDialog()
    {
        this.infoDialogPanel.textLabel.localizeText = "info_no_network";
        // The callbacks are cleared so handlers left by an earlier use of this shared dialog do
        // not fire.
        this.infoDialogPanel.OnOkFunc = null;
        this.infoDialogPanel.OnNoFunc = null;
        this.infoDialogPanel.Show();
    }

    private void On_ActiveGameSuccessText_RaiseFinish()
    {
        activeGameSuccessTextObj_.SetActive(false);
    }

    // 让 首十二次充值 或 充值列表 显示
    public UI_PanelBase GoRecharegePanel()
    {
        // Once first-time recharge is finished, the regular recharge panel is shown; otherwise the
        // lazily loaded first-time panel is. The second FirstTimeRechargePanel read returns the
        // instance the first read loaded.
        if (RequestFirstTimeRecharge.Instance.IsFirstTimeRechargeFinish == true)
        {
            Instance.rechargePanel.Show();
            return Instance.rechargePanel;
        }
        else
        {
            Instance.FirstTimeRechargePanel.Show();
            return Instance.FirstTimeRechargePanel;
        }
    }
}
