/*
 * Drives one coin button on the wish panel, bound to a single wish config id. A click first checks
 * that the panel is not mid-wish and that the player can pay. It then shows a recharge dialog,
 * wishes at once, or asks for confirmation first. Wishing marks the panel as waiting, sends the
 * pay request and starts the timeout and waiting animation. The throw-coin animation starts only
 * after both the server success and the panel's ready animation have decremented
 * waitFor_WaitAnim_Server_. A successful reply deducts money locally, stores the award id and
 * releases one of the two steps that open the award panel.
 */
using UnityEngine;
using LitJson;

public class UI_WishCoinButton : MonoBehaviour
{
    public UILabel descLabel_;


    [HideInInspector]
    public int wishConfigId_;

    /// <summary>
    /// The unchanged button text. Update appends the free-coin count to it for config 1.
    /// </summary>
    public string originDescText_ = string.Empty;


    void OnClick()
    {
        // isWaiting_ stays true from WishOperate until the bubble crash or an error, so clicks
        // during a wish are ignored.
        if (UI_WishPanel.GetPanel().isWaiting_)
        {
            return;
        }

        UI_WishPanel.GetPanel().talkObj_.SetActive(false);

        // Sets countLock_ to need two decrements, the server award and the bubble crash, before
        // ShowAwardPanel runs.
        UI_WishPanel.GetPanel().ResetCountLock();



//=============判断钱是否足够====================================
        GoodConfig wishCoinGoodConfig = GoodConfig.wishCoinConfigDict_[wishConfigId_];
        int money = wishCoinGoodConfig.price_.Value;

        WishCoinConfig config = WishCoinConfig.dict_[wishConfigId_];

        bool isMoneyNotEnough = false;
        if (config.payWithFreeChance_.Value)
        {
            // With free chances allowed, the player is short only with no free coins and too few
            // diamonds. For example, price 10, 0 free coins and 5 diamonds is short, but 1 free
            // coin passes whatever the diamond count.
            if (Player.Instance.freeCoinCount_.Value <= 0 && Player.Instance.diamondValue_.Value < money)
            {
                isMoneyNotEnough = true;
            }
        }
        else
        {
            if (Player.Instance.diamondValue_.Value < money)
            {
                isMoneyNotEnough = true;
            }
        }

        if (isMoneyNotEnough)
        {
            UI_InfoDialogPanel info = UIManager.Instance.infoDialogPanel;
            info.textLabel.localizeText = "info_wish_not_enough_diamond";
            info.OnOkFunc = OnOk_GotoRecharge;
            info.OnNoFunc = OnNo_NotGotoRecharge;
            info.Show();

            return;
        }
//======================================================




//======================可以进行许愿操作了==================
        bool hasConfirmPanel = false;

        // Only config 1 can skip the confirmation, and only while free coins remain. Every other
        // config always asks first.
        if (wishConfigId_ != 1)
        {
            hasConfirmPanel = true;
        }
        else
        {
            if (Player.Instance.freeCoinCount_.Value <= 0)
            {
                hasConfirmPanel = true;
            }
            else
            {
                hasConfirmPanel = false;

                //直接等于点击免费许愿按钮
                WishOperate();
            }
        }



        if (hasConfirmPanel)
        {
            UI_InfoDialogPanel info = UIManager.Instance.infoDialogPanel;
            info.OnOkFunc = OnOk_Wish;
            info.OnNoFunc = OnNo_NotWish;

            string desc = Localization.instance.Get("info_wish_continue_to_wish_diamond");
            // Fills the "#diamond#" placeholder with the price. For example, a price of 20 shows
            // 20 in the text.
            desc = desc.Replace("#diamond#", money.ToString());

            info.textLabel.text = desc;
            info.Show();
        }
    }

    private void WishOperate()
    {
        // isServerReturned_ = false arms WaitForNetworkCoroutine, which reports a network error if
        // no reply arrives in time.
        UI_WishPanel.GetPanel().isWaiting_ = true;
        UI_WishPanel.GetPanel().isServerReturned_ = false;
        LConsole.Log("许愿按钮， config id ： " + wishConfigId_);

        // The ball root stays hidden until OnBubbleCrashFinish shows it again.
        UI_WishPanel.GetPanel().bollObjRoot_.SetActive(false);

        RequeseServer();
        UI_WishPanel.GetPanel().StartWaitForTimeOut();


        UIManager.Instance.WishPanel.PlayWaitForServerAnim_Ready();
    }



    /// <summary>
    /// 请求服务器
    /// </summary>
    private void RequeseServer()
    {
        // Clearing the id lets OnBubbleCrashFinish tell whether a result has arrived for this
        // wish.
        UI_WishPanel.GetPanel().curWishAwardId_.Value = string.Empty;

        GoodConfig wishCoinGoodConfig = GoodConfig.wishCoinConfigDict_[wishConfigId_];

        PayWishGood(wishCoinGoodConfig.id_);


        // Needs two decrements: the server success in OnPayWishResultByte and
        // OnReadyTextureScaleFinish on the panel. Whichever comes second calls ToPlayThrowCoin.
        UI_WishPanel.GetPanel().waitFor_WaitAnim_Server_.Reset(2, ToPlayThrowCoin);
    }
//=================请求服务器方法结束=============================



    private void ToPlayThrowCoin()
    {
        UIManager.Instance.WishPanel.StopWaitAnim();
        // OnWishError clears isWaiting_, so the coin animation plays only while the wish is still
        // in progress.
        if (UI_WishPanel.GetPanel().isWaiting_)
        {
            PlayThrowCoinAnim();
        }
    }





    /// <summary>
    /// Runs only after the server confirms success. Config 1 spends a free coin if any remain and
    /// diamonds otherwise. Every other config pays the GoodConfig price in diamonds.
    /// </summary>
    private void SubMoney()
    {
        if (wishConfigId_ == 1)
        {
            if (Player.Instance.freeCoinCount_.Value > 0)
            {
                Player.Instance.freeCoinCount_.Value = Player.Instance.freeCoinCount_.Value - 1;
            }
            else
            {
                GoodConfig wishCoinGoodConfig = GoodConfig.wishCoinConfigDict_[wishConfigId_];
                Player.Instance.diamondValue_.Value = Player.Instance.diamondValue_.Value - wishCoinGoodConfig.price_.Value;
            }
        }
        else
        {
            GoodConfig wishCoinGoodConfig = GoodConfig.wishCoinConfigDict_[wishConfigId_];
            Player.Instance.diamondValue_.Value = Player.Instance.diamondValue_.Value - wishCoinGoodConfig.price_.Value;
        }
    }




    private void PlayThrowCoinAnim()
    {
        UI_WishPanel wishPanel = UI_WishPanel.GetPanel();
        // OnThrowCoinFinish reads this id to pick which drop-coin object to play.
        wishPanel.currentWishConfigId_ = wishConfigId_;
        
        GameObject throwCoinObj = wishPanel.throwCoinObj_;
        throwCoinObj.SetActive(true);
        
        UITextureAnimation anim = throwCoinObj.GetComponent<UITextureAnimation>();
        // When the throw animation ends, the panel continues the sequence with the drop-coin
        // animation.
        anim.OnFinish = wishPanel.OnThrowCoinFinish;
        anim.Play();


        UIManager.Instance.PlayOneShot(UIManager.Instance.audioReferenceList_.wish_throwCoin_);
    }













//=================确定（要进行非免费许愿），按钮响应方法=========
    bool OnOk_Wish()
    {
        WishOperate();

        return true;
    }
//================方法结束===============================


//================取消（要进行非免费许愿），按钮响应方法=========
    bool OnNo_NotWish()
    {
        return true;
    }
//================方法结束===============================




















    bool OnOk_GotoRecharge()
    {
        UI_WishPanel.GetPanel().Hide();

        UIManager.Instance.GoRecharegePanel();

        return true;
    }

    bool OnNo_NotGotoRecharge()
    {
        return true;
    }







    private void PayWishGood(string goodIdStr)
    {
        WishCoinConfig cfg = WishCoinConfig.dict_[wishConfigId_];

        // The analytics event records a free wish only when free chances are allowed and a free
        // coin remains. Otherwise it records the config id and a diamond purchase of goodIdStr.
        if (cfg.payWithFreeChance_.Value)
        {
            if (Player.Instance.freeCoinCount_.Value > 0)
            {
                LConsole.Log("StatisticalUtils.OnEvent(LoveGirlEventDefine.hope_pool, LoveGirlEventDefine.hope_pool_free);");
                StatisticalUtils.OnEvent(" hope_pool", " free");
            }
            else
            {
                LConsole.Log("StatisticalUtils.OnEvent(LoveGirlEventDefine.hope_pool, wishConfigId_.ToString());");
                LConsole.Log("StatisticalUtils.OnEvent(LoveGirlEventDefine.buy_goods, LoveGirlEventDefine.buy_goods_diamond, goodIdStr);");
                StatisticalUtils.OnEvent(" hope_pool", wishConfigId_.ToString());
                StatisticalUtils.OnEvent("buy_goods", "diamond", goodIdStr);
            }
        }
        else
        {
            LConsole.Log("StatisticalUtils.OnEvent(LoveGirlEventDefine.hope_pool, wishConfigId_.ToString());");
            LConsole.Log("StatisticalUtils.OnEvent(LoveGirlEventDefine.buy_goods, LoveGirlEventDefine.buy_goods_diamond, goodIdStr);");
            StatisticalUtils.OnEvent(" hope_pool", wishConfigId_.ToString());
            StatisticalUtils.OnEvent("buy_goods", "diamond", goodIdStr);
        }

        //调用服务器
        string url = MWWW.SERVERADDR + "u3d/pay/paygoods!lottery.jsp?id=" + goodIdStr + "&r=" + Random.Range(1, 999);
        MWWW mwww = MWWW.SRequest(url, null);
        mwww.RegisterOnResultByte(OnPayWishResultByte);
        mwww.RegisterOnError(OnPayWishError);
        mwww.Begin();
    }
    void OnPayWishResultByte(byte[] data, string www)
    {
        UI_WishPanel.GetPanel().isServerReturned_ = true;

        // Transforms the reply bytes in place, keyed by the device identifier, before they are
        // decoded as UTF-8 JSON.
        Http.encryptbyte(data, SystemInfo.deviceUniqueIdentifier, data.Length);
        string dataResult = System.Text.Encoding.UTF8.GetString(data);
        JsonData jd = JsonMapper.ToObject(dataResult);

        if ((bool)jd["success"])
        {
            // This is the server half of waitFor_WaitAnim_Server_. The ready animation supplies
            // the other half.
            UI_WishPanel.GetPanel().waitFor_WaitAnim_Server_.Decrement();
            
            
            SubMoney();

            // The award id is stored as a string and later looked up in
            // WishAwardConfig.serverIdDict_ by ShowAwardPanel.
            string giftId = jd["result"]["id"].ToString();

            UI_WishPanel.GetPanel().curWishAwardId_.Value = giftId;




            // This is the server half of countLock_. OnBubbleCrashFinish supplies the other, and
            // the second one opens the award panel.
            UI_WishPanel.GetPanel().countLock_.Decrement();
        }
        else
        {
            LConsole.LogError("许愿，服务器操作失败");

            UI_WishPanel.GetPanel().isServerReturned_ = true;

            // A result of -1 maps to the not-enough-diamonds message. Any other failure shows the
            // generic server error.
            if ((int)jd["result"] == -1)
            {
                UI_WishPanel.GetPanel().OnWishError("info_wish_diamond_not_enough");
            }
            else
            {
                UI_WishPanel.GetPanel().OnWishError("info_wish_server_error");
            }
        }
    }
    void OnPayWishError(string error, string www)
    {
        LConsole.LogError("许愿出错");
        // OnWishError stops the timeout coroutine, so the timeout does not report a second error
        // after this one.
        UI_WishPanel.GetPanel().OnWishError("info_wish_network_error");
    }


    void Update()
    {
        // Refreshes every frame, but only for config 1. For example, base text plus 3 free coins
        // shows "text（3）".
        if (wishConfigId_ == 1)
        {
            descLabel_.text = originDescText_ + "（" + Player.Instance.freeCoinCount_.Value + "）";
        }
    }


}
