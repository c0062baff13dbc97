/*
 * Turns FingerGestures and accelerometer input into character events pushed to
 * TouchScreenEventManager. Taps are mapped by normalized screen position to head, body, leg or
 * empty zones; swipes become scroll events, pinches become zoom events, and shaking becomes a roll
 * event. Every subscribed handler that reacts returns early while EnableOperate is off, and
 * EnableOperate is a counter, so nested disables need matching enables. A tap is decided only at
 * finger-up, where flags left by finger movement or a pinch suppress it. Event_Void is pushed when
 * operation becomes enabled again and when an ogg movie finishes.
 */
using UnityEngine;

public class UI_TouchScreenManager : MonoBehaviour
{
    public Camera touchEffectCam;
    /// <summary>
    /// Number of outstanding EnableOperate = false calls; input is accepted only at zero.
    /// </summary>
    private int operateTrueCount_ = 0;
    [HideInInspector]
    public bool IsIgnoreFirstFingerUp_ = false;

    public const float Time_TouchDelay = .1f;
    /// <summary>
    /// Zone bounds as fractions of screen height: legs 0.14–0.4, body 0.4–0.6, head 0.6–0.85. The
    /// comparisons are strict, so a touch exactly at 0.4 or 0.6 falls in no zone.
    /// </summary>
    private float head_down = .6f;
    private float head_up = .85f;
    private float body_down = .4f;
    private float body_up = .6f;
    private float leg_down = .14f;
    private float leg_up = .4f;
    /// <summary>
    /// Return codes of GetTouchType, checked against each other in the finger-up handler.
    /// </summary>
    public const int Touch_None = 0;
    public const int Touch_Head = 1;
    public const int Touch_Body = 2;
    public const int Touch_Leg = 3;
    public const int Touch_Empty = 4;
    private bool hasFingerRotate_ = false;
    private bool hasFingerMove_ = false;
    /// <summary>
    /// Set at pinch begin and left set after pinch end until the next finger-down. Until then,
    /// swipes and taps are suppressed.
    /// </summary>
    private bool __pinching__ = false;
    private float __accumPinchDelta__ = 0;
    // 震动手机
    private bool hasRoll_ = false;
    /// <summary>
    /// Write position in the 12-sample shake block; Update wraps it to 0 after each full block.
    /// </summary>
    private int curGravitySampleIdx_ = 0;
    private Vector3 lastGravity_ = Vector3.zero;
    // 变量是否能够接受用户操作
    private bool isEnableOperate_ = true;
    private Vector3 diffGravity_ = Vector3.zero;
    private float[] sampleGravityArray_ = new float[12];

    /// <summary>
    /// A false set increments the counter and a true set decrements it, clamped at zero with a
    /// warning. Input is enabled only when the count is zero. For example, false, false, true
    /// leaves the count at 1, so input stays disabled. Each true result, even one that was already
    /// true, pushes Event_Void.
    /// </summary>
    public bool EnableOperate
    {
        get { return isEnableOperate_; }
        set
        {
            if (value == false)
            {
                operateTrueCount_ += 1;
            }
            else
            {
                operateTrueCount_ -= 1;
                if (operateTrueCount_ < 0)
                {
                    Debug.LogWarning("operateTrueCount_ < 0");
                    operateTrueCount_ = 0;
                }
            }

            if (operateTrueCount_ > 0)
            {
                isEnableOperate_ = false;
            }
            else
            {
                isEnableOperate_ = true;
            }

            // 如果变为能够接受用户【rocking, swipe和tap】，
            if (isEnableOperate_)
            {
                // 解锁正在执行中的rocking事件
                TouchScreenEventManager.Instance.PushEvent_ByType((int)TouchScreenEventConfig.EventType.Event_Void);
            }
        }
    }

    bool GetHasNGUIEvent()
    {
        // True when NGUI holds the current touch (a widget under the finger or pressed), so the
        // character's hit zones ignore it.
        return UICamera.currentTouch != null && 
            (UICamera.currentTouch.current != null || UICamera.currentTouch.pressed != null);
    }

    // 得到触摸屏的类型
    public int GetTouchType(float uniformX, float uniformY)
    {
        // Touches NGUI is handling never reach the character zones.
        if (GetHasNGUIEvent())
        {
            return Touch_None;
        }

        // In the middle band (0.3 < x < 0.7), for example (0.5, 0.5), the result is Body. On the
        // right (x > 0.7), any y between 0.14 and 0.65 is Empty, so (0.8, 0.5) is Empty. On the
        // left (x < 0.3), only 0.14–0.4 is Empty: (0.2, 0.3) is Empty, but (0.2, 0.5) is None. An
        // x of exactly 0.3 or 0.7 is always None.
        if (uniformX > .3f && uniformX < .7f)
        {
            if (uniformY > leg_down && uniformY < leg_up)
            {
                return Touch_Leg;
            }
            else if (uniformY > body_down && uniformY < body_up)
            {
                return Touch_Body;
            }
            else if (uniformY > head_down && uniformY < head_up)
            {
                return Touch_Head;
            }
        }
        else if (uniformX > .7f)
        {
            if (uniformY > leg_down && uniformY < head_up - .2f)
            {
                return Touch_Empty;
            }
        }
        else if (uniformX < .3f)
        {
            if (uniformY > leg_down && uniformY < body_down)
            {
                return Touch_Empty;
            }
        }

        return Touch_None;
    }

    void Start()
    {
        // Seeds the previous reading so the first frame's delta is measured from real data, not
        // from zero.
        lastGravity_ = Input.acceleration;

        // 绑定oggFinish回调
        UIManager.Instance.moviePlayer.AddFinishDelegate(OnOggFinish);

        if (!UIManager.Instance.moviePlayer.isTestSpeed_)
        {
            // 锁住事件队列
            TouchScreenEventManager.Instance.PushEvent_ByType((int)TouchScreenEventConfig.EventType.Event_Void);
        }
    }

    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable means a disabled object gets no
        // gestures, and re-enabling does not add the handlers twice.
        FingerGestures.OnFingerDown += FingerGestures_OnFingerDown;
        FingerGestures.OnFingerUp += FingerGestures_OnFingerUp;
        FingerGestures.OnFingerStationaryBegin += FingerGestures_OnFingerStationaryBegin;
        FingerGestures.OnFingerStationary += FingerGestures_OnFingerStationary;
        FingerGestures.OnFingerStationaryEnd += FingerGestures_OnFingerStationaryEnd;

        FingerGestures.OnPinchBegin += FingerGestures_OnPinchBegin;
        FingerGestures.OnPinchMove += FingerGestures_OnPinchMove;
        FingerGestures.OnPinchEnd += FingerGestures_OnPinchEnd;

        FingerGestures.OnFingerSwipe += FingerGestures_OnFingerSwipe;
        FingerGestures.OnFingerTap += FingerGestures_OnFingerTap;
        FingerGestures.OnFingerMove += FingerGestures_OnFingerMove;
    }

    void OnDisable()
    {
        FingerGestures.OnFingerDown -= FingerGestures_OnFingerDown;
        FingerGestures.OnFingerUp -= FingerGestures_OnFingerUp;
        FingerGestures.OnFingerStationaryBegin -= FingerGestures_OnFingerStationaryBegin;
        FingerGestures.OnFingerStationary -= FingerGestures_OnFingerStationary;
        FingerGestures.OnFingerStationaryEnd -= FingerGestures_OnFingerStationaryEnd;

        FingerGestures.OnPinchBegin -= FingerGestures_OnPinchBegin;
        FingerGestures.OnPinchMove -= FingerGestures_OnPinchMove;
        FingerGestures.OnPinchEnd -= FingerGestures_OnPinchEnd;

        FingerGestures.OnFingerSwipe -= FingerGestures_OnFingerSwipe;
        FingerGestures.OnFingerTap -= FingerGestures_OnFingerTap;
        FingerGestures.OnFingerMove -= FingerGestures_OnFingerMove;
    }

    #region Some event

    void FingerGestures_OnFingerStationaryBegin(int fingerIndex, Vector2 fingerPos)
    {
        if (!isEnableOperate_)
        {
            return;
        }
    }


    void FingerGestures_OnFingerStationary(int fingerIndex, Vector2 fingerPos, float elapsedTime)
    {
    }


    void FingerGestures_OnFingerStationaryEnd(int fingerIndex, Vector2 fingerPos, float elapsedTime)
    {
        if (!isEnableOperate_)
        {
            return;
        }
    }


    /// <summary>
    /// A fresh finger-down is the only place the pinch flag is cleared, so it ends the suppression
    /// left by an earlier pinch.
    /// </summary>
    void FingerGestures_OnFingerDown(int fingerIndex, Vector2 fingerPos)
    {
        if (!isEnableOperate_)
        {
            return;
        }

        // 防止对小图进行长按时，出现动画
        __pinching__ = false;
    }

    // 显示点击效果
    void ShowTapEffect(Vector2 fingerPos)
    {
        // Pixel position divided by screen size gives the 0..1 coordinates that GetTouchType
        // expects.
        float uniformX = fingerPos.x / Screen.width;
        float uniformY = fingerPos.y / Screen.height;

        int touchType = GetTouchType(uniformX, uniformY);
        // The effect is shown only over a recognized zone. The hit point is converted through the
        // effect camera and then into the effect's parent space before it is placed.
        if (touchType != Touch_None)
        {
            Vector3 worldPos = touchEffectCam.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 0));
            GameObject eftObj = UIManager.Instance.touchObject;

            Vector3 localPos = eftObj.transform.parent.InverseTransformPoint(worldPos);
            eftObj.transform.localPosition = localPos;
            eftObj.SetActive(true);

            // The sprite animation is set to play once and hide itself at the end, so the shared
            // effect object is reused for each tap.
            eftObj.GetComponent<UISpriteAnimation>().PlayerOnce_ = true;
            eftObj.GetComponent<UISpriteAnimation>().hideOnFinish_ = true;
            eftObj.GetComponent<UISpriteAnimation>().Play();
        }
    }

    void FingerGestures_OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
    {
        if (!isEnableOperate_)
        {
            return;
        }

        // The operate check comes first, so a locked tap does not use up the ignore flag.
        if (IsIgnoreFirstFingerUp_)
        {
            IsIgnoreFirstFingerUp_ = false;
            return;
        }

        // A finger-up after any movement, rotation or pinch is not a tap. The move and rotate
        // flags are cleared here, but the pinch flag is not.
        bool hasEffectState = false;
        if (hasFingerRotate_)
        {
            hasFingerRotate_ = false;
            hasEffectState = true;
        }
        if (hasFingerMove_)
        {
            hasFingerMove_ = false;
            hasEffectState = true;
        }
        if (__pinching__)
        {
            hasEffectState = true;
        }

        if (hasEffectState)
        {
            return;
        }

        // 显示点击效果
        ShowTapEffect(fingerPos);
        
        float uniformX = fingerPos.x / Screen.width;
        float uniformY = fingerPos.y / Screen.height;

        // The zone is computed again here, separately from ShowTapEffect, to choose which event to
        // push.
        int touchType = GetTouchType(uniformX, uniformY);

        if (touchType == Touch_Head)
        {
            LConsole.Log("head");
            TouchScreenEventManager.Instance.PushEvent_ByType((int)TouchScreenEventConfig.EventType.Event_Head);
        }
        else if (touchType == Touch_Body)
        {
            LConsole.Log("body");
            TouchScreenEventManager.Instance.PushEvent_ByType((int)TouchScreenEventConfig.EventType.Event_Body);
        }
        else if (touchType == Touch_Leg)
        {
            LConsole.Log("leg");
            TouchScreenEventManager.Instance.PushEvent_ByType((int)TouchScreenEventConfig.EventType.Event_Leg);
        }
        else if (touchType == Touch_Empty)
        {
            LConsole.Log("empty");
            TouchScreenEventManager.Instance.PushEvent_ByType((int)TouchScreenEventConfig.EventType.Event_Empty);
        }
    }

    void FingerGestures_OnFingerRotationBegin(Vector2 fingerPos1, Vector2 fingerPos2)
    {
        if (!isEnableOperate_)
        {
            return;
        }
    }

    void FingerGestures_OnFingerRotationMove(Vector2 fingerPos1, Vector2 fingerPos2, float rotationAngleDelta)
    {
        if (!isEnableOperate_)
        {
            return;
        }

        hasFingerMove_ = true;
    }

    void FingerGestures_OnFingerRotationEnd(Vector2 fingerPos1, Vector2 fingerPos2, float totalRotationAngle)
    {
        if (!isEnableOperate_)
        {
            return;
        }

        // The total angle must reach 30 degrees either way: 30 or more pushes ZoomIn, below -30
        // pushes ZoomOut, and anything in between pushes nothing.
        if (totalRotationAngle >= 30)
        {
            TouchScreenEventManager.Instance.PushEvent_ByType((int)TouchScreenEventConfig.EventType.Event_ZoomIn);
            hasFingerRotate_ = true;
        }
        else if (totalRotationAngle < -30)
        {
            TouchScreenEventManager.Instance.PushEvent_ByType((int)TouchScreenEventConfig.EventType.Event_ZoomOut);
            hasFingerRotate_ = true;
        }
    }

    void FingerGestures_OnFingerSwipe(int fingerIndex, Vector2 startPos, FingerGestures.SwipeDirection direction, float velocity)
    {
        if (!isEnableOperate_)
        {
            return;
        }

        // A swipe made during a pinch is dropped.
        if (__pinching__)
        {
            LConsole.Log("__pinching__, no swipe");
            return;
        }

        
        // Each direction pushes its scroll event and shows the matching gesture hint.
        if (direction == FingerGestures.SwipeDirection.Up)
        {
            TouchScreenEventManager.Instance.PushEvent_ByType((int)TouchScreenEventConfig.EventType.Event_ScrollUp);
            ShowGestureObj(UIManager.Instance.touch_up_obj_);
        }
        else if (direction == FingerGestures.SwipeDirection.Down)
        {
            TouchScreenEventManager.Instance.PushEvent_ByType((int)TouchScreenEventConfig.EventType.Event_ScrollDown);
            ShowGestureObj(UIManager.Instance.touch_down_obj_);
        }
        else if (direction == FingerGestures.SwipeDirection.Left)
        {
            TouchScreenEventManager.Instance.PushEvent_ByType((int)TouchScreenEventConfig.EventType.Event_ScrollLeft);
            ShowGestureObj(UIManager.Instance.touch_left_obj_);
        }
        else if (direction == FingerGestures.SwipeDirection.Right)
        {
            TouchScreenEventManager.Instance.PushEvent_ByType((int)TouchScreenEventConfig.EventType.Event_ScrollRight);
            ShowGestureObj(UIManager.Instance.touch_right_obj_);
        }
    }

    void FingerGestures_OnFingerMove(int fingerIndex, Vector2 fingerPos)
    {
        if (!isEnableOperate_)
        {
            return;
        }

        // Any finger motion marks the touch as a drag, so the coming finger-up will not be treated
        // as a tap.
        hasFingerMove_ = true;
    }

    void FingerGestures_OnFingerTap(int fingerIndex, Vector2 fingerPos, int tapCount)
    {
    }

    void FingerGestures_OnPinchBegin(Vector2 fingerPos1, Vector2 fingerPos2)
    {
        if (!isEnableOperate_)
        {
            return;
        }

        // The accumulated delta starts at zero for each new pinch.
        __pinching__ = true;
        __accumPinchDelta__ = 0.0f;
    }

    void FingerGestures_OnPinchMove(Vector2 fingerPos1, Vector2 fingerPos2, float delta)
    {
        if (!isEnableOperate_)
        {
            return;
        }

        if (__pinching__)
        {
            // Deltas are summed over the whole pinch, and only the sign of the sum is used at the
            // end.
            __accumPinchDelta__ += delta;
        }
    }

    void FingerGestures_OnPinchEnd(Vector2 fingerPos1, Vector2 fingerPos2)
    {
        if (!isEnableOperate_)
        {
            return;
        }

        if (__pinching__)
        {
            // Setting the rotate flag stops the finger-up that follows from being treated as a
            // tap. A positive sum pushes ZoomOut, and zero or less pushes ZoomIn; for example,
            // deltas +3 and -1 sum to 2, which gives ZoomOut.
            hasFingerRotate_ = true;

            if (__accumPinchDelta__ > 0)
            {
                TouchScreenEventManager.Instance.PushEvent_ByType((int)TouchScreenEventConfig.EventType.Event_ZoomOut);
                ShowGestureObj(UIManager.Instance.touch_zoom_out_obj_);
            }
            else
            {
                TouchScreenEventManager.Instance.PushEvent_ByType((int)TouchScreenEventConfig.EventType.Event_ZoomIn);
                ShowGestureObj(UIManager.Instance.touch_zoom_in_obj_);
            }

            __accumPinchDelta__ = 0;
        }
        
    }

    void OnOggFinish(MobileMovieTexture sender)
    {
        // While input is locked, a finished movie does not push Event_Void.
        if (!isEnableOperate_)
        {
            return;
        }

        LConsole.LogWarning("ogg播放结束");
        // 解锁正在执行中的rocking事件
        TouchScreenEventManager.Instance.PushEvent_ByType((int)TouchScreenEventConfig.EventType.Event_Void);
    }

    #endregion


    /// <summary>
    /// Shake detection: 12 per-frame acceleration deltas are averaged in a block. A block above 1g
    /// average sets hasRoll_, and the first calm block after it sends one Roll event (none while input is locked).
    /// </summary>
    void Update()
    {
        Vector3 thisGravity = Input.acceleration;
        diffGravity_ = thisGravity - lastGravity_;
        // Stores the size of this frame's change in acceleration, not the raw reading.
        sampleGravityArray_[curGravitySampleIdx_] = diffGravity_.magnitude;
        ++curGravitySampleIdx_;

        // 得到震动的加速度
        if (curGravitySampleIdx_ == sampleGravityArray_.Length)
        {
            // Reached once per 12 frames. For example, deltas summing to 15 give an average of
            // 1.25, which marks a shake.
            float avgGravity = CalcAverageGravity();
            if (avgGravity > 1)
            {
                hasRoll_ = true;
            }
            else
            {
                // 震动手机
                if (hasRoll_ && isEnableOperate_)
                {
                    TouchScreenEventManager.Instance.PushEvent_ByType((int)TouchScreenEventConfig.EventType.Event_Roll);
                }

                // Cleared after every calm block, so one shake produces at most one Roll event.
                hasRoll_ = false;
            }
        }

        // Wraps the write index so the next block overwrites the array from the start.
        if (curGravitySampleIdx_ >= sampleGravityArray_.Length)
        {
            curGravitySampleIdx_ = 0;
        }

        lastGravity_ = thisGravity;
    }

    // 计算平均重力加速度
    float CalcAverageGravity()
    {
        // The zero guard avoids dividing by zero. From Update this runs only with a full block, so
        // the sum is divided by 12.
        if (curGravitySampleIdx_ == 0)
        {
            return 0;
        }

        float sum = 0;
        for (int idx = 0; idx < curGravitySampleIdx_; ++idx)
        {
            sum += sampleGravityArray_[idx];
        }

        return sum / curGravitySampleIdx_;
    }

    // 每次只显示一个手势动画
    void ShowGestureObj(GameObject obj)
    {
        // All six hints are hidden first, so a new gesture replaces any hint still showing.
        UIManager.Instance.touch_left_obj_.SetActive(false);
        UIManager.Instance.touch_right_obj_.SetActive(false);
        UIManager.Instance.touch_up_obj_.SetActive(false);
        UIManager.Instance.touch_down_obj_.SetActive(false);
        UIManager.Instance.touch_zoom_in_obj_.SetActive(false);
        UIManager.Instance.touch_zoom_out_obj_.SetActive(false);

        obj.SetActive(true);
        // 所有ShowGestureObj的一个自动消失的插件
        UI_AutoDeActive auto = obj.GetComponent<UI_AutoDeActive>();
        // Hints without the auto-deactivate component stay visible until the next gesture hides
        // them.
        if (auto != null)
        {
            auto.AutoDeactive();
        }
    }

}
