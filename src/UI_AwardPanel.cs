/*
 * Shows a level-up reward panel and pays out its rewards. The OnSuccess_/OnError_OpenPanel entry
 * points add to the diamond totals, store the reached target levels and call Show. Show hides some
 * other panels, blocks touch input and rebuilds two grids of reward items from LevelUpAwardConfig:
 * a normal grid, and an extra grid that is masked until the first-time recharge is finished.
 * GetAward runs from the get-award button or from Hide, and the isGetAward_ flag stops a single
 * showing from paying twice. While the panel is shown, recharge-state changes are relayed to the
 * item views through a private delegate.
 */
using System.Collections.Generic;
using UnityEngine;


public class UI_AwardPanel : UI_PanelBase
{
    /// <summary>
    /// Prefixes for the SecurityPrefs keys that mark a level's gold as already given. GiveAllAward
    /// appends the level number, so level 5 uses "GiveAward_Gold_Prefix_5".
    /// </summary>
    public const string GiveAward_Gold_Prefix = "GiveAward_Gold_Prefix_";
    public const string GiveAward_ExtraGold_Prefix = "GiveAward_ExtraGold_Prefix_";

    /// <summary>
    /// Prefabs that SetUp clones, one for each kind of reward item.
    /// </summary>
    public GameObject awardGoldItem_;
    public GameObject awardDiamondItem_;
    public GameObject awardVideoItem_;
    public GameObject awardImageItem_;

    /// <summary>
    /// normalGrid_ holds the rewards that are always given. extraGrid_ holds the extra rewards tied
    /// to the first-time recharge.
    /// </summary>
    public UIGrid normalGrid_;
    public UIGrid extraGrid_;

    /// <summary>
    /// Update switches each pair every frame so that exactly one object of the pair is active.
    /// </summary>
    public GameObject GetAwardButonObj_;
    public GameObject GetAwardButon_Disable_Obj_;

    public GameObject FirstTimeRechargeButtonObj_;
    public GameObject FirstTimeRechargeButton_Disable_Obj_;

    /// <summary>
    /// When false, the next Show keeps the existing grid items instead of rebuilding them. That
    /// Show then sets the flag back to true, so only one showing is affected.
    /// </summary>
    [HideInInspector]


    public bool willSetUpUI_ = true;

    private int targetLevel_;
    /// <summary>
    /// Diamond amounts added up by the On* callbacks. GetAward adds them to Player and then zeroes
    /// them.
    /// </summary>
    private int diamond_;
    private int extraDiamond_;
    /// <summary>
    /// Target levels that were reached. The last entry is treated as the highest level to award.
    /// </summary>
    private List<int> targetLevelList_;

    /// <summary>
    /// isNetworkError_ makes Hide open an error dialog. isGetAward_ is set once the rewards are
    /// paid and blocks a second payment until Show resets it or a finished recharge clears it.
    /// </summary>
    private bool isNetworkError_;
    private bool isGetAward_;
    /// <summary>
    /// Combined handler of the item views that SetUp subscribes. It is cleared each time the grids
    /// are rebuilt.
    /// </summary>
    private delegate void AwardItem_OnFirstTimeRechargeChangeDelegate(bool isFinish);
    private AwardItem_OnFirstTimeRechargeChangeDelegate awardItem_OnFirstTimeRecharge_;

    public bool IsNetworkError
    {
        get { return isNetworkError_; }
        set { isNetworkError_ = value; }
    }
    /// <summary>
    /// Returns without showing when there is no target level or the last level is below
    /// MinTargetLevel. Each other panel is hidden only when its prefab is loaded, so its UIManager
    /// accessor is not used otherwise. isGetAward_ is reset before base.Show so that a new showing
    /// can pay out again.
    /// </summary>
    public override void Show()
    {
        if (targetLevelList_ == null)
        {
            return;
        }
        if (targetLevelList_.Count <= 0)
        {
            return;
        }
        int lastLevel = targetLevelList_[targetLevelList_.Count - 1];

        if (lastLevel < LevelUpAwardConfig.MinTargetLevel)
        {
            LConsole.LogError("lastLevel < LevelUpAwardConfig.MinTargetLevel, 不显示升级奖励界面");
            return;
        }
        
        if (DynamicUIManager.Instance.IsPrefabLoaded("UI_LuckyPanel") &&
            UIManager.Instance.LuckyPanel.gameObject.activeSelf)
        {
            UIManager.Instance.LuckyPanel.Hide();
        }
        if (DynamicUIManager.Instance.IsPrefabLoaded("UI_DatePanel") && UIManager.Instance.DatePanel.gameObject.activeSelf)
        {
            UIManager.Instance.DatePanel.canHide_ = true;
            UIManager.Instance.DatePanel.Hide();
        }
        if (DynamicUIManager.Instance.IsPrefabLoaded("UI_InteractiveRollPanel") && UIManager.Instance.RollPanel_Interactive.gameObject.activeSelf)
        {
            UIManager.Instance.RollPanel_Interactive.Hide();
        }
        if (DynamicUIManager.Instance.IsPrefabLoaded("UI_AchievementPanel") && UIManager.Instance.AchievementPanel.gameObject.activeSelf)
        {
            UIManager.Instance.AchievementPanel.Hide();
        }
        if (DynamicUIManager.Instance.IsPrefabLoaded("WishPanelObj") && UIManager.Instance.WishPanel.gameObject.activeSelf)
        {
            UIManager.Instance.WishPanel.Hide();
        }

        isGetAward_ = false;

        base.Show();
        // Touch operations stay disabled until Hide turns them back on.
        UIManager.Instance.uiTouchScreenManager.EnableOperate = false;

        if (willSetUpUI_)
        {
            SetUpUIByTargetLevel();
        }
        else
        {
            willSetUpUI_ = true;
        }

        // This subscription is paired with the unsubscription in Hide.
        RequestFirstTimeRecharge.Instance.onIsFirstTimeRechargeChange_ += OnIsFirstTimeRechargeChange;
    }
    /// <summary>
    /// Pays out first; this does nothing if the rewards were already given. It then restores touch
    /// input, unsubscribes and unloads the panel prefab. After a network error, the event-queue
    /// delay is lifted by the dialog callback rather than at once.
    /// </summary>
    public override void Hide()
    {
        GetAward();

        base.Hide();
        UIManager.Instance.uiTouchScreenManager.EnableOperate = true;
        RequestFirstTimeRecharge.Instance.onIsFirstTimeRechargeChange_ -= OnIsFirstTimeRechargeChange;


        if (IsNetworkError)
        {
            UI_InfoDialogPanel infoDialogPanel = UIManager.Instance. infoDialogPanel;
            infoDialogPanel.textLabel.localizeText = "info_award_netwokr_error";
            infoDialogPanel.OnNoFunc = NetWorkErrorDlg_CallBack;
            infoDialogPanel.OnOkFunc = NetWorkErrorDlg_CallBack;
            infoDialogPanel.Show();
        }
        else
        {
            LockEventQueue.Instance.WillDelay = false;
        }


        DynamicUIManager.Instance.UnLoadPrefab("UI_AwardPanel");


        // The flag is cleared before ShowEvent_9 runs, so the pending help event fires only once.
        if (HelpManager.Instance.willShowEvent_9_)
        {
            HelpManager.Instance.willShowEvent_9_ = false;
            HelpManager.Instance.ShowEvent_9();
        }
    }
    /// <summary>
    /// Used by both buttons of the network-error dialog, so either answer lifts the event-queue
    /// delay.
    /// </summary>
    bool NetWorkErrorDlg_CallBack()
    {
        LockEventQueue.Instance.WillDelay = false;
        return true;
    }


    /// <summary>
    /// Adds to the running diamond totals instead of replacing them, replaces the level list,
    /// records success and shows the panel. For example, 10 diamonds arriving while 5 are still
    /// unpaid leaves diamond_ at 15.
    /// </summary>
    public void OnSuccess_OpenPanel(int diamond, int extraDiamond, List<int> targetLevelList)
	{
        LConsole.Log("OnSuccess_OpenPanel");

        diamond_ += diamond;
        extraDiamond_ += extraDiamond;
        targetLevelList_ = targetLevelList;

        IsNetworkError = false;
        Show();
    }
    public void OnError_OpenPanel(int diamond, int extraDiamond, List<int> targetLevelList)
    {
        LConsole.Log("OnError_OpenPanel");

        diamond_ += diamond;
        extraDiamond_ += extraDiamond;
        targetLevelList_ = targetLevelList;

        IsNetworkError = true;
        Show();
    }
    /// <summary>
    /// The change callbacks only add to the totals and set the error flag. They neither show the
    /// panel nor replace the level list.
    /// </summary>
    public void OnSuccess_ChangeDiamond(int diamond, int extraDiamond, List<int> targetLevelList)
    {
        diamond_ += diamond;
        extraDiamond_ += extraDiamond;

        IsNetworkError = false;
    }
    public void OnError_ChangeDiamond(int diamond, int extraDiamond, List<int> targetLevelList)
    {
        diamond_ += diamond;
        extraDiamond_ += extraDiamond;

        IsNetworkError = true;
    }



    /// <summary>
    /// Forwards the recharge state to the item views. When the recharge finishes, isGetAward_ is
    /// cleared so the button comes back and GetAward can run again, which lets GiveAllAward hand
    /// out the extra rewards that are now unlocked.
    /// </summary>
    void OnIsFirstTimeRechargeChange(bool isFinish)
    {
        if (awardItem_OnFirstTimeRecharge_ != null)
        {
            awardItem_OnFirstTimeRecharge_(isFinish);
        }

        if (isFinish)
        {
            isGetAward_ = false;
        }
    }



    /// <summary>
    /// Children of both grids are collected first and destroyed afterwards. A single level is shown
    /// from its own config, and several levels are merged. An empty list leaves both grids empty.
    /// </summary>
    void SetUpUIByTargetLevel()
    {
        awardItem_OnFirstTimeRecharge_ = null;

        List<GameObject> destroyList = new List<GameObject>();

        for (int i = 0; i < normalGrid_.transform.childCount; i++)
        {
            destroyList.Add(normalGrid_.transform.GetChild(i).gameObject);
        }
        for (int i = 0; i < extraGrid_.transform.childCount; i++)
        {
            destroyList.Add(extraGrid_.transform.GetChild(i).gameObject);
        }

        for (int i = 0; i < destroyList.Count; i++)
        {
            Destroy(destroyList[i]);
        }
        destroyList.Clear();

        if (targetLevelList_.Count == 1)
        {
            int lastLevel = targetLevelList_[targetLevelList_.Count - 1];
            SetUpUI_OnLevel(lastLevel);
        }
        else if (targetLevelList_.Count > 1)
        {
            SetUpUI_MultiLevel();
        }
        
    }

    /// <summary>
    /// A missing config leaves both grids empty. Counts of 0 hide the number badges. Extra items
    /// are masked until the recharge is finished and are wired to the recharge relay.
    /// </summary>
    void SetUpUI_OnLevel(int lastLevel)
    {
        LevelUpAwardConfig configByTargetLevel = LevelUpAwardConfig.GetByTargetLevel(lastLevel);
        if (configByTargetLevel == null)
        {
            return;
        }

        SetUp
        (
            normalGrid_,
            configByTargetLevel.vidoeIdList_,
            configByTargetLevel.imageIdList_,
            configByTargetLevel.gold_.Value,
            configByTargetLevel.diamond_.Value,
            false,
            false,
            0,
            0
        );

        bool isMask = (RequestFirstTimeRecharge.Instance.IsFirstTimeRechargeFinish == false);
        SetUp
        (
            extraGrid_,
            configByTargetLevel.extraVidoeIdList_,
            configByTargetLevel.extraImageIdList_,
            configByTargetLevel.extraGold_.Value,
            configByTargetLevel.extraDiamond_.Value,
            isMask,
            true,
            0,
            0
        );
    }

    /// <summary>
    /// Sums gold and diamonds over every configured level. For each of the four id lists it shows
    /// only the last collected id, with a badge giving the total count. For example, video ids [3]
    /// and [7,8] show one item for id 8 with the badge "3". Levels without a config are skipped.
    /// </summary>
    void SetUpUI_MultiLevel()
    {
        List<int> videoList = new List<int>();
        List<int> imageList = new List<int>();
        List<int> extraVideoList = new List<int>();
        List<int> extraImageList = new List<int>();

        int diamond = 0;
        int extraDiamond = 0;
        int gold = 0;
        int extraGold = 0;

        for (int i = 0; i < targetLevelList_.Count; ++i)
        {
            int targetLevel = targetLevelList_[i];
            LevelUpAwardConfig configByTargetLevel = LevelUpAwardConfig.GetByTargetLevel(targetLevel);
            if (configByTargetLevel == null)
            {
                continue;
            }

            videoList.AddRange(configByTargetLevel.vidoeIdList_);
            imageList.AddRange(configByTargetLevel.imageIdList_);
            extraVideoList.AddRange(configByTargetLevel.extraVidoeIdList_);
            extraImageList.AddRange(configByTargetLevel.extraImageIdList_);

            diamond += configByTargetLevel.diamond_.Value;
            extraDiamond += configByTargetLevel.extraDiamond_.Value;
            gold += configByTargetLevel.gold_.Value;
            extraGold += configByTargetLevel.extraGold_.Value;
        }

        List<int> multip_videoList = new List<int>();
        if (videoList.Count > 0)
        {
            multip_videoList.Add(videoList[videoList.Count - 1]);
        }

        List<int> multip_imageList = new List<int>();
        if (imageList.Count > 0)
        {
            multip_imageList.Add(imageList[imageList.Count - 1]);
        }

        List<int> multip_extraVideoList = new List<int>();
        if (extraVideoList.Count > 0)
        {
            multip_extraVideoList.Add(extraVideoList[extraVideoList.Count - 1]);
        }

        List<int> multip_extraImageList = new List<int>();
        if (extraImageList.Count > 0)
        {
            multip_extraImageList.Add(extraImageList[extraImageList.Count - 1]);
        }


        SetUp
        (
            normalGrid_,
            multip_videoList,
            multip_imageList,
            gold,
            diamond,
            false,
            false,
            videoList.Count,
            imageList.Count
        );

        bool isMask = (RequestFirstTimeRecharge.Instance.IsFirstTimeRechargeFinish == false);
        SetUp
        (
            extraGrid_,
            multip_extraVideoList,
            multip_extraImageList,
            extraGold,
            extraDiamond,
            isMask,
            true,
            extraVideoList.Count,
            extraImageList.Count
        );
    }


    /// <summary>
    /// Creates the items in this order: videos, images, gold, then diamonds. Gold and diamond items
    /// appear only when their amount is positive. Each item is named with a four-digit running
    /// index (0000, 0001, ...) so the grid keeps them in creation order. repositionNow then lays
    /// them out.
    /// </summary>
    void SetUp
    (
        UIGrid grid,
        List<int> videoList,
        List<int> imageList,
        int gold,
        int diamond,
        bool isMask,
        bool setUICallBack,
        int videoNum,
        int imageNum
    )
    {
        int childIndex = 0;

        // A positive videoNum or imageNum switches on the number badge of every item in its list.
        for (int i = 0; i < videoList.Count; i++)
        {
            int lockId = videoList[i];
            GameObject item = Instantiate(awardVideoItem_) as GameObject;
            item.transform.parent = grid.transform;
            item.transform.localScale = Vector3.one;
            UI_AwardVideoItem item_SC = item.GetComponent<UI_AwardVideoItem>();

            // Each id must exist in LockConfig.dict_. Video items use url_1_ as the sprite name,
            // and image items use icon_ after a fixed prefix.
            string iconName = LockConfig.dict_[lockId].url_1_;
            item_SC.iconSprite_.spriteName = iconName;
            item_SC.IsMask = isMask;

            if (setUICallBack)
            {
                awardItem_OnFirstTimeRecharge_ += item_SC.OnFirstTimeRechargeChange;
            }


            if (videoNum > 0)
            {
                item_SC.numObj_.SetActive(true);
                item_SC.numLabel_.text = videoNum.ToString();
            }

            item.name = childIndex.ToString("D4");
            ++childIndex;
        }


        for (int i = 0; i < imageList.Count; i++)
        {
            int lockId = imageList[i];
            GameObject item = Instantiate(awardImageItem_) as GameObject;
            item.transform.parent = grid.transform;
            item.transform.localScale = Vector3.one;
            UI_AwardImageItem item_SC = item.GetComponent<UI_AwardImageItem>();

            string iconName = LockConfig.dict_[lockId].icon_;
            item_SC.iconSprite_.spriteName = "frame_cjtx" + iconName;
            item_SC.IsMask = isMask;

            if (setUICallBack)
            {
                awardItem_OnFirstTimeRecharge_ += item_SC.OnFirstTimeRechargeChange;
            }

            if (imageNum > 0)
            {
                item_SC.numObj_.SetActive(true);
                item_SC.numLabel_.text = imageNum.ToString();
            }

            item.name = childIndex.ToString("D4");
            ++childIndex;
        }


        if (gold > 0)
        {
            GameObject item = Instantiate(awardGoldItem_) as GameObject;
            item.transform.parent = grid.transform;
            item.transform.localScale = Vector3.one;
            UI_AwardGoldItem item_SC = item.GetComponent<UI_AwardGoldItem>();

            item_SC.valueLabel_.text = gold.ToString();
            item_SC.IsMask = isMask;

            if (setUICallBack)
            {
                awardItem_OnFirstTimeRecharge_ += item_SC.OnFirstTimeRechargeChange;
            }

            item.name = childIndex.ToString("D4");
            ++childIndex;
        }
        if (diamond > 0)
        {
            GameObject item = Instantiate(awardDiamondItem_) as GameObject;
            item.transform.parent = grid.transform;
            item.transform.localScale = Vector3.one;
            UI_AwardDiamondItem item_SC = item.GetComponent<UI_AwardDiamondItem>();

            item_SC.valueLabel_.text = diamond.ToString();
            item_SC.IsMask = isMask;

            if (setUICallBack)
            {
                awardItem_OnFirstTimeRecharge_ += item_SC.OnFirstTimeRechargeChange;
            }

            item.name = childIndex.ToString("D4");
            ++childIndex;
        }
        grid.repositionNow = true;
    }


    /// <summary>
    /// Pays out first. If the recharge is finished, the panel closes. Otherwise a dialog offers the
    /// recharge: No closes this panel, and OK opens the recharge panel while this one stays open.
    /// </summary>
    void OnGetAwardButton()
    {
        GetAward();

        if (RequestFirstTimeRecharge.Instance.IsFirstTimeRechargeFinish)
        {
            Hide();
        }
        else
        {
            UI_InfoDialogPanel infoDialogPanel = UIManager.Instance.infoDialogPanel;
            infoDialogPanel.textLabel.localizeText = "info_award_panel_will_goto_first_time_recharge";
            infoDialogPanel.OnOkFunc = OnGotoFirstTimeRecharge_Ok;
            infoDialogPanel.OnNoFunc = OnGotoFirstTimeRecharge_No;
            infoDialogPanel.Show();

            return;
        }
    }
    bool OnGotoFirstTimeRecharge_Ok()
    {
        UIManager.Instance.FirstTimeRechargePanel.Show();
        return true;
    }
    bool OnGotoFirstTimeRecharge_No()
    {
        Hide();
        return true;
    }

    /// <summary>
    /// The isGetAward_ guard makes the payout happen once per showing. Locks and gold come from
    /// GiveAllAward for the last level. The stored diamond totals go to Player and are zeroed, so a
    /// later call cannot add them again.
    /// </summary>
    void GetAward()
    {
        if (isGetAward_)
        {
            return;
        }
        isGetAward_ = true;

        if (targetLevelList_.Count > 0)
        {
            int lastLevel = targetLevelList_[targetLevelList_.Count - 1];

            GiveAllAward(lastLevel);
        }
        else
        {
            LConsole.LogError("GetAward, targetLevelList_.Count < 0");
        }

        if (diamond_ > 0)
        {
            Player.Instance.diamondValue_.Value += diamond_;
            diamond_ = 0;
        }
        if (extraDiamond_ > 0)
        {
            Player.Instance.diamondValue_.Value += extraDiamond_;
            extraDiamond_ = 0;
        }
    }


    /// <summary>
    /// Walks every level from MinTargetLevel up to and including level, skipping levels without a
    /// config. Locks are completed on every call. Gold is given only while the level's key is still
    /// 0, and the key is set to 1 first. Extra rewards are given only once the recharge is
    /// finished, using a separate key. For example, with level 2 already paid, a call for level 3
    /// gives gold only for level 3. Prefs are saved only when Player.CheckCanSave allows it.
    /// </summary>
    public static void GiveAllAward(int level)
    {
        int start = LevelUpAwardConfig.MinTargetLevel;

        for (int i = start; i <= level; ++i)
        {
            LevelUpAwardConfig config = LevelUpAwardConfig.GetByTargetLevel(i);
            if (config == null)
            {
                continue;
            }

            string goldKey = GiveAward_Gold_Prefix + i.ToString();
            int gold = 0;
            if (SecurityPrefs.GetInt(goldKey, 0) == 0)
            {
                SecurityPrefs.SetInt(goldKey, 1);

                gold = config.gold_.Value;
            }

            GiveAward(config.vidoeIdList_, config.imageIdList_, gold);
            

            if (RequestFirstTimeRecharge.Instance.IsFirstTimeRechargeFinish)
            {
                string extraGoldKey = GiveAward_ExtraGold_Prefix + i.ToString();
                int extraGold = 0;
                if (SecurityPrefs.GetInt(extraGoldKey, 0) == 0)
                {
                    SecurityPrefs.SetInt(extraGoldKey, 1);

                    extraGold = config.extraGold_.Value;
                }

                GiveAward(config.extraVidoeIdList_, config.extraImageIdList_, extraGold);
            }
            
        }


        if (Player.Instance.CheckCanSave())
        {
            SecurityPrefs.Save();
        }
    }
    /// <summary>
    /// Completes each listed lock with QuickComplete and adds the gold. Every id must be in
    /// LockConfig.dict_, and a gold value of 0 leaves the balance unchanged.
    /// </summary>
    public static void GiveAward(List<int> videoList, List<int> imageList, int gold)
    {
        for (int i = 0; i < videoList.Count; i++)
        {
            int lockId = videoList[i];
            LockConfig lockConfig = LockConfig.dict_[lockId];
            lockConfig.QuickComplete();
        }

        for (int i = 0; i < imageList.Count; i++)
        {
            int lockId = imageList[i];
            LockConfig lockConfig = LockConfig.dict_[lockId];
            lockConfig.QuickComplete();
        }

        Player.Instance.goldValue_.Value += gold;
    }

    /// <summary>
    /// Does nothing once the recharge is finished.
    /// </summary>
    void OnFirstTimeRechargeButton()
    {
        if (RequestFirstTimeRecharge.Instance.IsFirstTimeRechargeFinish)
        {
            return;
        }

        UIManager.Instance.FirstTimeRechargePanel.Show();
    }


    /// <summary>
    /// Refreshes both button pairs every frame from isGetAward_ and the recharge state.
    /// </summary>
    void Update()
    {
        if (isGetAward_)
        {
            GetAwardButonObj_.SetActive(false);
            GetAwardButon_Disable_Obj_.SetActive(true);
        }
        else
        {
            GetAwardButonObj_.SetActive(true);
            GetAwardButon_Disable_Obj_.SetActive(false);
        }

        if (RequestFirstTimeRecharge.Instance.IsFirstTimeRechargeFinish == false)
        {
            FirstTimeRechargeButtonObj_.SetActive(true);
            FirstTimeRechargeButton_Disable_Obj_.SetActive(false);
        }
        else
        {
            FirstTimeRechargeButtonObj_.SetActive(false);
            FirstTimeRechargeButton_Disable_Obj_.SetActive(true);
        }
    }

}
