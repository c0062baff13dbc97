/*
 * Runs the wish sequence started by UI_WishCoinButton: waiting animation and timeout, coin throw,
 * coin drop, rising bubbles, bubble crash and award panel. Three CountLocks join steps that finish
 * independently. waitFor_WaitAnim_Server_ waits for the server reply and the ready animation, then
 * throws the coin. waterCountLock waits for every drop-coin child's water effect, then raises the
 * bubbles. countLock_ waits for the award id and the bubble crash, then shows the award.
 * isWaiting_ keeps the panel open and blocks new wishes until the crash completes or an error ends
 * the wish. Buttons are built once, on the first Show.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public class UI_WishPanel : UI_PanelBase
{
    /// <summary>
    /// Seconds WaitForNetworkCoroutine waits before reporting a network error if the server has not
    /// replied.
    /// </summary>
    public const float NetworkTimeOutTime = 30f;



    public GameObject wishCoinButtonPrefab_;
    public UIGrid buttonsGrid_;
    public GameObject throwCoinObj_;


















    /// <summary>
    /// Chosen by currentWishConfigId_ in OnThrowCoinFinish. Each child must carry a
    /// UI_DropCoinAnimation component.
    /// </summary>
    public GameObject dropCoinObj_1_;
    public GameObject dropCoinObj_2_;
    public GameObject dropCoinObj_5_;
    public GameObject dropCoinObj_20_;
    public GameObject dropCoinObj_50_;
    public GameObject dropCoinObj_100_;

    private GameObject currentDropCoinObj_;


    /// <summary>
    /// OnBubbleRiseFinish picks an index from 0 to 2, so the array needs at least three entries.
    /// </summary>
    public GameObject[] bubbleObjArray_;
    public GameObject bubbleMoveRootObj_;


    [HideInInspector]
    public bool hasClickBubble_;


    [HideInInspector]
    public int currentWishConfigId_;



    private bool hasCreateButtons_;


//===============许愿者所得奖励ID===================
    public PropertyCrypt<string> curWishAwardId_;




//==============显示开始的布和妹子红娘====================
    public GameObject bollObjRoot_;
    public GameObject talkObj_;





    public GameObject awardPanelObj_;
    public UISprite awardIconSprite_;
    public GameObject awardPanel_receiveButton_;
    public GameObject awardPanel_closeButton_;
    public UILabel awardTextLabel_;

    public GameObject labelCongratulationObj_;
    public GameObject labelNothingObj_;



    public GameObject waitHandObj_;
    public GameObject readyTexObj_;
    public UILabel waitServerLabel_;
    public GameObject waitServerLabelObj_;

    /// <summary>
    /// Counts one decrement per drop-coin child, and the last one starts the bubble rise.
    /// </summary>
    public CountLock waterCountLock = new CountLock();
    public CountLock countLock_ = new CountLock();


    /// <summary>
    /// Reset to 2 in UI_WishCoinButton.RequeseServer.
    /// </summary>
    public CountLock waitFor_WaitAnim_Server_ = new CountLock();


    [HideInInspector]
    public bool isWaiting_; //是否在许愿流程中，其间该界面不允许关闭




    /// <summary>
    /// Set by the reply handler or by the timeout itself, so the timeout reports an error only when
    /// no reply has arrived.
    /// </summary>
    public bool isServerReturned_;




    void Awake()
    {
        curWishAwardId_ = new PropertyCrypt<string>(string.Empty);
    }





    public static UI_WishPanel GetPanel()
    {
        return UIManager.Instance.WishPanel;
    }





    public override void Show()
    {
        // Hides the new-lock dialog if it is open, so it does not sit alongside this panel.
        if (UIManager.Instance.newLockDialog.gameObject.activeSelf)
        {
            UIManager.Instance.newLockDialog.Hide();
        }


        if (!hasCreateButtons_)
        {
            hasCreateButtons_ = true;
            CreateButtons();
        }

        base.Show();


        // Touch-screen input is disabled while the panel is shown, and Hide turns it back on.
        UIManager.Instance.uiTouchScreenManager.EnableOperate = false;

        GetPanel().talkObj_.SetActive(true);

        HideAllWaitObj();
    }

    private void HideAllWaitObj()
    {
        waitHandObj_.SetActive(false);
        waitServerLabelObj_.SetActive(false);
        readyTexObj_.SetActive(false);
    }


    public override void Hide()
    {
        // Closing is refused during a wish, so the coroutines, touch input and prefab are left
        // untouched.
        if (isWaiting_)
        {
            return;
        }



        StopCoroutine("WaitForNetworkCoroutine");
        HideAllWaitObj();
        base.Hide();



        UIManager.Instance.uiTouchScreenManager.EnableOperate = true;





        // Unloads the panel's prefab after closing, so the next Show works on a freshly loaded
        // panel.
        DynamicUIManager.Instance.UnLoadPrefab("WishPanelObj");
    }

    private void CreateButtons()
    {
        GameObject pfb = wishCoinButtonPrefab_;
        System.Collections.Generic.List<WishCoinConfig> list = WishCoinConfig.GetListSortByCoin();
        for (int index = 0; index < list.Count; ++index)
        {
            WishCoinConfig cfg = list[index];

            GameObject obj = GameObject.Instantiate(pfb) as GameObject;
            // The name is zero-padded, for example index 7 becomes "007", so text order matches
            // list order.
            obj.name = index.ToString("D3");
            UI_WishCoinButton button = obj.GetComponent<UI_WishCoinButton>();
            button.wishConfigId_ = cfg.id_.Value;
            obj.transform.parent = buttonsGrid_.transform;
            obj.transform.localScale = Vector3.one;



            string desc = Localization.instance.Get("wish_action_drop_coin");
            desc = desc.Replace("#CoinNum#", cfg.coinCost_.Value.ToString());
            button.descLabel_.text = desc;
            button.originDescText_ = desc;
        }
    }








    /// <summary>
    /// 抛硬币动画结束后，播放掉硬币动画
    /// </summary>
    public void OnThrowCoinFinish()
    {
        // Only the ids 1, 2, 5, 20, 50 and 100 have drop objects. Any other id logs an error, and
        // the sequence stops there.
        if (currentWishConfigId_ == 1)
        {
            PlayDropCoinAnim(dropCoinObj_1_);
        }
        else if (currentWishConfigId_ == 2)
        {
            PlayDropCoinAnim(dropCoinObj_2_);
        }
        else if (currentWishConfigId_ == 5)
        {
            PlayDropCoinAnim(dropCoinObj_5_);
        }
        else if (currentWishConfigId_ == 20)
        {
            PlayDropCoinAnim(dropCoinObj_20_);
        }
        else if (currentWishConfigId_ == 50)
        {
            PlayDropCoinAnim(dropCoinObj_50_);
        }
        else if (currentWishConfigId_ == 100)
        {
            PlayDropCoinAnim(dropCoinObj_100_);
        }
        else
        {
            LConsole.LogError("UI_WishPanel 抛硬币，未知的硬币id ： " + currentWishConfigId_);
        }
    }


    


    void OnCoinDropFinish_WaterFinish()
    {
        waterCountLock.Decrement();
    }

    void OnCoinDropFinish_PlaySound()
    {
        UIManager.Instance.PlayOneShot(UIManager.Instance.audioReferenceList_.wish_dropWater_);
    }

    void OnCoinDropFinish_WaterFinish_AndPlayBubble()
    {
        // The reference is cleared once every child's water effect has finished.
        currentDropCoinObj_ = null;
        PlayBubbleRise();
    }

    /// <summary>
    /// 播放掉硬币动画
    /// </summary>
    /// <param name="obj"></param>
    private void PlayDropCoinAnim(GameObject obj)
    {
        currentDropCoinObj_ = obj;


        int childCount = obj.transform.childCount;
        // An object with no children returns before waterCountLock is reset, so the bubble rise
        // never starts.
        if (childCount <= 0)
        {
            return;
        }
        waterCountLock.Reset(childCount, OnCoinDropFinish_WaterFinish_AndPlayBubble);




        GameObject firstChild = obj.transform.GetChild(0).gameObject;
        UI_DropCoinAnimation firstAnim = firstChild.GetComponent<UI_DropCoinAnimation>();


        // The first child starts immediately. Every other child starts after a random delay of 0.3
        // to 1 second.
        firstAnim.onDropFinish_ = OnCoinDropFinish_PlaySound;
        firstAnim.onFinishWater_ = OnCoinDropFinish_WaterFinish;
        firstAnim.StartAnim();


        for (int i = 1; i < childCount; ++i)
        {
            GameObject child = obj.transform.GetChild(i).gameObject;
            UI_DropCoinAnimation anim = child.GetComponent<UI_DropCoinAnimation>();


            anim.onFinishWater_ = OnCoinDropFinish_WaterFinish;
            anim.onDropFinish_ = OnCoinDropFinish_PlaySound;


            float delayTime = Random.Range(0.3f, 1);
            // Starting a coroutine by name takes a single argument, so the delay and the animation
            // are packed into an object array.
            StartCoroutine("DelayPlayDropCoroutine", new object[] { delayTime, anim });
        }
    }

    IEnumerator DelayPlayDropCoroutine(object[] objs)
    {
        float delayTime = (float)objs[0];
        UI_DropCoinAnimation anim = (objs[1] as UI_DropCoinAnimation);

        yield return new WaitForSeconds(delayTime);
        anim.StartAnim();
    }


    private void PlayBubbleRise()
    {
        // A new rise lets OnBubbleRiseFinish auto-crash a bubble again.
        hasClickBubble_ = false;

        UITweener.Begin<TweenPosition>(bubbleMoveRootObj_, 3.5f);


        for (int i = 0; i < bubbleObjArray_.Length; ++i)
        {
            bubbleObjArray_[i].SetActive(true);
            bubbleObjArray_[i].GetComponent<UI_WishBubble>().Reset();
        }


        UIManager.Instance.PlayOneShot(UIManager.Instance.audioReferenceList_.wish_bubbleRise_);
    }

    private void OnBubbleRiseFinish()
    {
        if (hasClickBubble_)
        {
            return;
        }


        // The int overload excludes the upper bound, so index is 0, 1 or 2.
        int index = Random.Range(0, 3);
        bubbleObjArray_[index].GetComponent<UI_WishBubble>().Crash();

        for (int i = 0; i < bubbleObjArray_.Length; ++i)
        {
            if (i != index)
            {
                bubbleObjArray_[i].SetActive(false);
            }
        }
    }

    public void OnBubbleClickToCrash(GameObject bubbleObj)
    {
        for (int i = 0; i < bubbleObjArray_.Length; ++i)
        {
            // Only the clicked bubble stays visible, and it plays the crash sound.
            if (bubbleObjArray_[i] != bubbleObj)
            {
                bubbleObjArray_[i].SetActive(false);
            }
        }

        UIManager.Instance.PlayOneShot(UIManager.Instance.audioReferenceList_.wish_bubbleCrash_);
    }






    public void OnBubbleCrashFinish()
    {
        // Without an award id it returns before decrementing countLock_ and before clearing
        // isWaiting_, so no award panel opens.
        if (curWishAwardId_.Value == string.Empty)
        {
            LConsole.LogError("许愿，服务器没有及时返回结果或者返回出错");
            return;
        }


        bollObjRoot_.SetActive(true);



        // This is the bubble half of countLock_. The server reply supplies the other.
        countLock_.Decrement();

        GetPanel().isWaiting_ = false;
    }




    public void ResetCountLock()
    {
        //============气泡破了且服务器有信息返回了,才显示奖品界面============
        countLock_.Reset(2, ShowAwardPanel);
    }

    private void ShowAwardPanel()
    {
        awardPanelObj_.SetActive(true);



        WishAwardConfig award = WishAwardConfig.serverIdDict_[curWishAwardId_.Value];

        // A "nothing" award hides the icon and text and offers only the close button. Other awards
        // offer only the receive button.
        if (award.isNothing_)
        {
            labelCongratulationObj_.SetActive(false);
            labelNothingObj_.SetActive(true);
            awardIconSprite_.gameObject.SetActive(false);
            awardTextLabel_.text = string.Empty;
            awardPanel_receiveButton_.SetActive(false);
            awardPanel_closeButton_.SetActive(true);
        }
        else
        {
            labelCongratulationObj_.SetActive(true);
            labelNothingObj_.SetActive(false);
            awardIconSprite_.gameObject.SetActive(true);
            awardIconSprite_.spriteName = award.spriteName_;




            string awardText = Localization.instance.Get(award.text_);
            // The suffix depends on the good type. For example, GOLD with awardGold_ 100 appends "
            // +100", while image and video views append their index after a space.
            int goodType = award.wishAwardItem_.Value;
            if ((int)(ConstDefineGM2.GoodType.ACTION_POINT_MAX) == goodType)
            {
                awardText += " +" + award.awardActionValue_.Value.ToString();
            }

            if ((int)(ConstDefineGM2.GoodType.HEART) == goodType)
            {
                awardText += " +" + award.awardHeart_.Value.ToString();
            }

            if ((int)(ConstDefineGM2.GoodType.GOLD) == goodType)
            {
                awardText += " +" + award.awardGold_.Value.ToString();
            }

            if ((int)(ConstDefineGM2.GoodType.DIAMOND) == goodType)
            {
                awardText += " +" + award.awardDiamond_.Value.ToString();
            }

            if ((int)(ConstDefineGM2.GoodType.WISH_IMAGE_VIEW) == goodType)
            {
                awardText += " " + award.awardImageViewIndex_.Value.ToString();
            }

            if ((int)(ConstDefineGM2.GoodType.WISH_VIDEO_VIEW) == goodType)
            {
                awardText += " " + award.awardVideoViewIndex_.Value.ToString();
            }

            awardTextLabel_.text = awardText;
            awardPanel_receiveButton_.SetActive(true);
            awardPanel_closeButton_.SetActive(false);
        }



    }

    private void OnClick_ReceiveAward()
    {
        // The award is applied before the id is cleared, so OnBubbleCrashFinish on the next wish
        // waits for a fresh result.
        WishAwardProcess.Process(curWishAwardId_.Value);
        curWishAwardId_.Value = string.Empty;
        awardPanelObj_.SetActive(false);
    }

    private void OnClick_NothingAndClose()
    {
        awardPanelObj_.SetActive(false);
    }







//===============显示等待服务器返回结果的动画=============
    public void PlayWaitForServerAnim_Ready()
    {
        waitHandObj_.SetActive(true);

        readyTexObj_.SetActive(true);
        UITweener.Begin<TweenScale>(readyTexObj_, 1.5f);
    }

    private void OnReadyTextureScaleFinish()
    {
        readyTexObj_.SetActive(false);




        LConsole.Log(" ---- OnReadyTextureScaleFinish");
        waitServerLabelObj_.SetActive(true);
        waitServerLabel_.text = "网络连接中";

        StartCoroutine("ShowWaitServerLabelCoroutine");





        // This is the ready-animation half of waitFor_WaitAnim_Server_. Together with the server
        // success it triggers the coin throw.
        UI_WishPanel.GetPanel().waitFor_WaitAnim_Server_.Decrement();
    }



    public void StopWaitAnim()
    {
        waitHandObj_.SetActive(false);
        waitServerLabelObj_.SetActive(false);

        StopCoroutine("ShowWaitServerLabelCoroutine");
    }






    IEnumerator ShowWaitServerLabelCoroutine()
    {
        int count = 0;
        while (true)
        {
            yield return new WaitForSeconds(0.4f);


            count++;
            // The dot count cycles 1 through 6 and then 0, one step every 0.4 seconds, so the
            // label repeats every 2.8 seconds.
            if (count >= 7)
            {
                count = 0;
            }

            string text = "网络连接中";
            for (int i = 0; i < count; ++i)
            {
                text += ".";
            }
            waitServerLabel_.text = text;
        }
    }
//==============================================================



    public void StartWaitForTimeOut()
    {
        StartCoroutine("WaitForNetworkCoroutine");
    }

    IEnumerator WaitForNetworkCoroutine()
    {
        yield return new WaitForSeconds(NetworkTimeOutTime);

        // If a reply or an error already set isServerReturned_, the timeout ends silently.
        if (!isServerReturned_)
        {
            isServerReturned_ = true;
            OnWishError("info_wish_network_error");
        }
    }

    public void OnWishError(string infoLocalizeText)
    {
        // The timeout and the waiting animation are always stopped. The dialog appears only if the
        // wish was still in progress, so a second error after the first shows no second dialog.
        StopCoroutine("WaitForNetworkCoroutine");

        StopWaitAnim();

        if (!isWaiting_)
        {
            return;
        }
        isWaiting_ = false;


        UI_InfoDialogPanel info = UIManager.Instance.infoDialogPanel;
        info.textLabel.localizeText = infoLocalizeText;
        info.Show();
    }
}
