/*
 * Runs the date lucky wheel. A drag costs dateNeedActionVAlue_ action points if the player has
 * enough, and spins rollSprite by a whole number of 36-degree slots. RollComplete then reports the
 * stopping slot to Player.OnDateEvent. Drag begin records the finger, position and time, drag move
 * plays the drag sound, and drag end spends the points and calls Roll. rolling_ blocks new drags
 * and Hide until the spin tween completes, and Update redraws the heart and action bars every
 * frame.
 */
using System.Collections;
using UnityEngine;
public class UI_LuckyPanel : UI_PanelBase {

    //2016年6月20日，转盘界面新手引导
    public UnityEngine.GameObject finger_lucky_roll;
    public UnityEngine.GameObject finger_lucky_action;

    public Transform rollSprite;
    public UISlider progressSlider;
    public UISlider actionNumSlider;
    public UILabel dateLevelTitle;
    public UILabel actionLabel;
    public UILabel progressLabel;

    [HideInInspector]
    public int dateId_;
    /// <summary>
    /// Finger that began an accepted drag; -1 when none, so drag ends from other fingers are
    /// ignored.
    /// </summary>
    int dragFingerIndex_ = -1;

    //旋转动画
    public const string rotateAddName = "rotate_add_";
    public const float rollSpeed = 100f;//角速度
    public const float stopSpeed = 60f;
    public const float speedPerCircle = 15000f;//这个值越大，每次转动越容易转动比较远的值
    //当前位置
    int index_;
    bool rolling_;

    [HideInInspector]
    public bool canRollLucky_ = true;

    [HideInInspector]
    public bool isInHelpState_;
    /// <summary>
    /// Set by SetForceIndex and consumed by the next spin, which then lands on that slot.
    /// </summary>
    int forceIndex_;
    bool isForceIndex_;
    Vector3 fingerStartPos_;
    float startTime_;
    int lastIndex_;

    void Awake() {
        // Each register or unregister of the tutorial fingers is followed by SetAllOuterObject so
        // HelpPanel picks up the changed set.
        RegisterHelpObject();
        UIManager.Instance.HelpPanel.SetAllOuterObject();
    }

    void OnDestroy() {
        UnRegisterHelpObject();
        UIManager.Instance.HelpPanel.SetAllOuterObject();
    }

    //2016年6月20日
    void RegisterHelpObject() {
        DynamicUIManager.Instance.AddHelpObject(this.finger_lucky_roll);
        DynamicUIManager.Instance.AddHelpObject(this.finger_lucky_action);
    }
    void UnRegisterHelpObject() {
        DynamicUIManager.Instance.RemoveHelpObject(this.finger_lucky_roll);
        DynamicUIManager.Instance.RemoveHelpObject(this.finger_lucky_action);
    }

    public void SetForceIndex(int index) {
        forceIndex_ = index;
        isForceIndex_ = true;
    }

    void OnEnable() {
        // Gesture handlers are subscribed only while the panel is enabled, so a disabled panel
        // ignores drags.
        FingerGestures.OnFingerDragBegin += FingerGestures_OnFingerDragBegin;
        FingerGestures.OnFingerDragMove += FingerGestures_OnFingerDragMove;
        FingerGestures.OnFingerDragEnd += FingerGestures_OnFingerDragEnd;
    }

    void OnDisable() {
        FingerGestures.OnFingerDragBegin -= FingerGestures_OnFingerDragBegin;
        FingerGestures.OnFingerDragMove -= FingerGestures_OnFingerDragMove;
        FingerGestures.OnFingerDragEnd -= FingerGestures_OnFingerDragEnd;
    }

    /// <summary>
    /// Called by iTween when the spin ends: lets a tutorial spin's panel hide again, clears
    /// rolling_, stops the tween and spin sound, and reports index_ to the player.
    /// </summary>
    void RollComplete() {
        if (isInHelpState_) {
            canHide_ = true;
            isInHelpState_ = false;
        }

        rolling_ = false;
        iTween.StopByName(rollSprite.gameObject, rotateAddName);
        UIManager.Instance.xing_yun_lun_zhuan_dong.Stop();
        Player.Instance.OnDateEvent(dateId_, index_, true);
    }

    public override void Show() {
        // DatePanel is hidden only when its prefab is already loaded. The event-7 tutorial then
        // runs once, at heart level 4 after the first recharge, guarded by a saved flag.
        if (DynamicUIManager.Instance.IsPrefabLoaded("UI_DatePanel")) {
            UIManager.Instance.DatePanel.Hide();
        }

        DateConfig dcf = DateConfig.dict_[dateId_];
        dateLevelTitle.localizeText = dcf.title_;
        rolling_ = false;
        base.Show();

        //2016年4月26日，新手引导7，赠送鲜花
        if (Player.Instance.heartLevel_.Value == 4 && RequestFirstTimeRecharge.Instance.IsFirstTimeRechargeFinish && SecurityPrefs.GetInt("HelpState_HasOpenDatePanel_Level_4", 0) == 0) {
            SecurityPrefs.SetInt("HelpState_HasOpenDatePanel_Level_4", 1);
            SecurityPrefs.Save();
            HelpManager.Instance.ShowEvent_7();
        }
    }

    public override void Hide() {
        // Hide is refused while canHide_ is false or a spin is running; otherwise it returns to
        // DatePanel, stops both wheel sounds and unloads this panel's prefab.
        if (canHide_ == false) {
            return;
        }

        if (rolling_) {
            return;
        }
        base.Hide();
        iTween.StopByName(rollSprite.gameObject, rotateAddName);
        //打开关系进度界面
        UIManager.Instance.DatePanel.Show();
        UIManager.Instance.xing_yun_lun_bo_dong.Stop();
        UIManager.Instance.xing_yun_lun_zhuan_dong.Stop();

        //2017年5月8日，释放内存
        DynamicUIManager.Instance.UnLoadPrefab("UI_LuckyPanel");
    }

    void Update() {
        //心形进度条
        RelationConfig relationCf = RelationConfig.GetFirstRelationConfigByRelationValue(dateId_);
        int relationTotalValue = relationCf.relationTotalHeartValue_.Value;
        if (relationTotalValue == 0) {
            relationTotalValue = 1;
        }
        int relationCurValue = 0;
        if (dateId_ == Player.Instance.curRelationValue_.Value) {
            relationCurValue = Player.Instance.CurRelationHeartValue;
        } else if (dateId_ < Player.Instance.curRelationValue_.Value) {
            relationCurValue = relationTotalValue;
        } else {
            relationCurValue = 0;
        }

        float heartV = (float)relationCurValue / (float)relationTotalValue;
        progressSlider.sliderValue = heartV;
        progressLabel.text = relationCurValue.ToString() + "/" + relationTotalValue.ToString();

        //行动点
        float actionV = Player.Instance.ActionValueRatio;
        actionNumSlider.sliderValue = actionV;
        actionLabel.text = Player.Instance.actionValue_.Value.ToString() + "/" + Player.MaxActionValue;

    }

    void FingerGestures_OnFingerDragBegin(int fingerIndex, UnityEngine.Vector2 fingerPos, UnityEngine.Vector2 startPos) {
        // Tracks the drag only when spinning is allowed, no spin is running and the player has at
        // least the date's action cost; a shortage opens the dialog instead.
        if (canRollLucky_ == false) {
            return;
        }

        if (rolling_) {
            return;
        }

        int curActionValue = Player.Instance.actionValue_.Value;
        if (curActionValue < Player.Instance.dateNeedActionVAlue_.Value) {
            ShowActionNotEnoughDlg();
            return;
        }

        dragFingerIndex_ = fingerIndex;

        fingerStartPos_ = fingerPos;
        startTime_ = Time.time;
    }

    void ShowActionNotEnoughDlg() {
        UIManager.Instance.infoDialogPanel.textLabel.localizeText = "info_small_game_not_enough_action_num";
        UIManager.Instance.infoDialogPanel.Show();

        // Confirming the dialog closes both date panels and opens the shop with the
        // action-shortage flag set.
        UIManager.Instance.infoDialogPanel.OnOkFunc = OnOkToBuyAction;
    }

    bool OnOkToBuyAction() {
        this.Hide();
        UIManager.Instance.DatePanel.Hide();

        UIManager.Instance.IsActionValueNotEnough_ = true;

        //打开商城
        UI_Button_Shop.OpenShop();

        return true;
    }

    void FingerGestures_OnFingerDragMove(int fingerIndex, UnityEngine.Vector2 fingerPos, UnityEngine.Vector2 delta) {
        if (canRollLucky_ == false) {
            return;
        }

        //如果行动点不足不播放声效
        int curActionValue = Player.Instance.actionValue_.Value;
        if (curActionValue < Player.Instance.dateNeedActionVAlue_.Value) {
            UIManager.Instance.xing_yun_lun_bo_dong.Stop();
            return;
        }

        // Starts the drag sound only when not spinning and not already playing, so moves do not
        // restart it.
        if (rolling_ == false && UIManager.Instance.xing_yun_lun_bo_dong.isPlaying == false) {
            UIManager.Instance.xing_yun_lun_bo_dong.volume = Player.Instance.audioEffectVolume_;
            UIManager.Instance.xing_yun_lun_bo_dong.Play();
        }
    }

    void FingerGestures_OnFingerDragEnd(int fingerIndex, UnityEngine.Vector2 fingerPos) {
        if (canRollLucky_ == false) {
            LConsole.LogWarning(" ### 不能转动");
            return;
        }

        if (fingerIndex == dragFingerIndex_) {
            // The finger is cleared before the cost check so a rejected drag does not stay
            // tracked, and the points are spent before Roll.
            dragFingerIndex_ = -1;

            int curActionValue = Player.Instance.actionValue_.Value;
            if (curActionValue < Player.Instance.dateNeedActionVAlue_.Value) {
                ShowActionNotEnoughDlg();
                return;
            }

            curActionValue -= Player.Instance.dateNeedActionVAlue_.Value;
            Player.Instance.actionValue_.Value = curActionValue;

            StatisticalUtils.OnEvent("go_dating");

            Roll(fingerStartPos_, fingerPos, Time.time - startTime_);
            UIManager.Instance.xing_yun_lun_bo_dong.Stop();

            UIManager.Instance.xing_yun_lun_zhuan_dong.volume = Player.Instance.audioEffectVolume_;
            UIManager.Instance.xing_yun_lun_zhuan_dong.Play();
        }
    }


    /// <summary>
    /// Turns the drag into a spin. speedOne is the vertical drag speed in pixels per second plus a
    /// random 15000 to 30000, and every 1500 is one slot, so a normal spin covers at least ten
    /// slots, one full turn.
    /// </summary>
    void Roll(UnityEngine.Vector2 startPos, UnityEngine.Vector2 endPos, float dt) {
        if (Mathf.Approximately(dt, 0f)) {
            return;
        }
        rolling_ = true;
        float dist = Mathf.Abs(endPos.y - startPos.y);
        float speedOne = dist / dt;
        speedOne += UnityEngine.Random.Range(speedPerCircle, speedPerCircle * 2f);

        int tempIndex = 0;
        if (Player.Instance.isFirstTimePlayLuckyRoll_.Value == true) {
            Player.Instance.isFirstTimePlayLuckyRoll_.Value = false;
            // First-ever spin: Random.Range(1, 3) gives 1 or 2, so the wheel turns 16 or 26 slots
            // and index_ is always 6.
            index_ = 6 + 10 * UnityEngine.Random.Range(1, 3);//(16 | 26)
            tempIndex = index_;
            index_ = index_ % 10;
        } else {
            if (isForceIndex_) {
                isForceIndex_ = false;
                index_ = forceIndex_ + 10 * UnityEngine.Random.Range(1, 3);
                // The wheel turns from the slot where the last spin stopped.
                tempIndex = index_ - lastIndex_;
                index_ = index_ % 10;
            } else {
                // Example: a 300-pixel drag in 0.5 s gives 600, plus a random 20000 gives 20600,
                // and 20600 / 1500 floors to 13 slots; from lastIndex_ 4 the stop is (13 + 4) % 10
                // = 7.
                index_ = Mathf.FloorToInt(speedOne / 1500f);
                tempIndex = index_;
                index_ += lastIndex_;
                index_ = index_ % 10;
            }
        }
        LConsole.Log("幸运轮 index_ : " + index_);
        lastIndex_ = index_;

        float fixedV = 0;
        float circleV = 36;

        // fixedV is the angle within the current slot minus 18, e.g. z 100 gives 100 - 72 - 18 =
        // 10. The turn 100 - 13*36 - 10 = -378, i.e. 342 degrees, leaves the wheel 18 degrees into
        // a slot.
        fixedV = rollSprite.localEulerAngles.z - Mathf.FloorToInt(rollSprite.localEulerAngles.z / circleV) * circleV;
        fixedV -= 18;

        Hashtable ht = new Hashtable();
        ht.Add("name", rotateAddName);
        ht.Add("amount", new Vector3(0, 0, -tempIndex * 36 - fixedV));
        ht.Add("speed", rollSpeed);
        ht.Add("looptype", iTween.LoopType.none);
        ht.Add("oncompletetarget", gameObject);
        ht.Add("oncomplete", "RollComplete");
        // easeOutCubic slows the turn toward its end, and RollComplete on this object runs when
        // the tween finishes.
        ht.Add("easetype", iTween.EaseType.easeOutCubic);
        iTween.RotateAdd(rollSprite.gameObject, ht);

        UIManager.Instance.PlayOneShot(UIManager.Instance.audioReferenceList_.zhuan_dong);

        // In the tutorial the roll finger is hidden and the tutorial advances as soon as the spin
        // starts.
        if (isInHelpState_) {
            HelpUtil.SetActiveSafe(UIManager.Instance.HelpPanel.finger_lucky_roll, false);
            HelpManager.Instance.NextContent();
        }
    }

} // !class
