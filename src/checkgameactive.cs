/*
 * Runs a one-time online activation of the game behind a single eager instance. ActiveGame checks
 * a stored flag, saves game data, and only after the save completes either warns about missing
 * network or posts the player's package, version, channel, heart level and coin count to the
 * activation URL. A successful JSON reply stores the flag so later calls do nothing and shows the
 * success text. Failures and request errors reuse the shared info dialog, whose buttons quit the
 * game. The exception is the no-network No button, which instead locks heart value changes.
 */
using UnityEngine;
using System.Text;

using ICSharpCode.SharpZipLib.Zip;



/**
 *  
 *  检查并激活游戏 - 如果有激活需要，就连网
 * 
 * */
public class CheckGameActive
{
    #region 单例
    private CheckGameActive()
    { }

    /// <summary>
    /// Created when the class is first used. The private constructor keeps this the only instance.
    /// </summary>
    static private CheckGameActive instance_ = new CheckGameActive();
    static public CheckGameActive Instance
    {
        get
        {
            return instance_;
        }
    }
    #endregion


    /**
     *  
     *  激活游戏
     * 
     * */
    public void ActiveGame()
    {
        LConsole.Log("激活游戏");
        // 0 means not yet activated. Once OnLevelUpgradeActiveGame stores 1, every later call
        // skips the save and request entirely.
        if (SecurityPrefs.GetInt("LevelUpHasActiveGAme", 0) == 0)
        {
            // The callback is assigned rather than added, replacing any earlier one, and must be
            // set before Save so the network step waits for the data to be saved.
            SaveManager.Instance.onSaveFinishFunc_ = new SaveManager.OnSaveFinishDelegate(On_ActiveGame_SaveFinish);
            SaveManager.Instance.Save();
        }
    }



    /**
     *  
     *  当有激活需求 -数据保存完毕后
     * 
     * */
    private void On_ActiveGame_SaveFinish()
    {


        if (Application.internetReachability == NetworkReachability.NotReachable)      //没有网络连接
        {
            UI_InfoDialogPanel dlg = UIManager.Instance.infoDialogPanel;
            dlg.textLabel.localizeText = "info_level_up_need_to_active_game";
            dlg.OnNoFunc = OnActiveGame_NoNetwork_No;
            dlg.OnOkFunc = OnActiveGame_NoNetwork_Ok;

            dlg.Show();

        }
        else
        {
            #region 正常激活升级

            // Form-style body, for example
            // "packagename=...&version=...&Channel=...&currentLevel=3&currentCoins=120&platform=android",
            // sent as UTF-8 bytes.
            string str = "packagename=" + ADKey.package +
                "&version=" + ADKey.version +
                "&Channel=" + ADKey.channel +
                "&currentLevel=" + Player.Instance.heartLevel_.Value.ToString() +           //当前亲密度
                "&currentCoins=" + Player.Instance.goldValue_.Value.ToString() +			//当前银币数量
                "&platform=android";

            //发起请求
            MWWW.SRequest(LoveGirlUrl.Url_LevelUpAndActiveGAme, System.Text.Encoding.UTF8.GetBytes(str))
                .RegisterOnResultByte(OnLevelUpgradeActiveGame)
                .RegisterOnError(OnLevelUpgradeActiveGame_Error)
                .Begin();
            #endregion
        }



    }





    /**
     *  
     *  升级激活
     * 
     * */
    void OnLevelUpgradeActiveGame(byte[] bytes, string www)
    {
        string str = System.Text.Encoding.UTF8.GetString(bytes);
        LConsole.Log("激活验证，返回字符串 : " + str);

        // An empty reply is handled the same way as a server error, so the player is offered only
        // the quitting dialog.
        if (string.IsNullOrEmpty(str) || str == string.Empty)
        {
            LConsole.LogError("游戏激活 - 字符串为空");
            ShowLevelUpActiveGame_ServerErrorDlg();
            return;
        }

        LitJson.JsonData rootJson = LitJson.JsonMapper.ToObject(str);




        // The reply is expected to look like {"success":bool,"result":{"upgradesuccess":bool}}. A
        // false success means the server could not process the request.
        if (!(bool)rootJson["success"])     //服务器出错
        {
            LConsole.LogError("游戏激活 - 服务器操作失败");
            ShowLevelUpActiveGame_ServerErrorDlg();
            return;
        }

        LitJson.JsonData result = rootJson["result"];



        if ((bool)result["upgradesuccess"])
        {
            LConsole.Log("游戏激活成功");

            // Persisting 1 here is what stops ActiveGame from repeating the save and request on
            // later calls.
            SecurityPrefs.SetInt("LevelUpHasActiveGAme", 1);										//设置保存
            UIManager.Instance.activeGameSuccessTextObj_.SetActive(true);						//激活成功
        }
        else
        {
            // A processed request that the server refused gets a different message, but it still
            // ends the game.
            ShowLevelUpActiveGame_FailedDlg();
        }
    }



    /**
     *  
     *  升级激活失败 - 服务器错误
     * 
     * */
    void OnLevelUpgradeActiveGame_Error(string error, string www)
    {
        // Transport failures share the server error dialog with bad or empty replies.
        LConsole.LogError("升级激活-服务器出错 : " + error + "。 " + www);
        ShowLevelUpActiveGame_ServerErrorDlg();
    }





    #region 当激活游戏时，出现没有网络的情况

    /**
     *  
     *  亲密度升级----- 当前无网络
     * 
     * */
    bool OnActiveGame_NoNetwork_Ok()
    {

        LConsole.Log("联机激活游戏 - 无网络连接 - ok - 直接退出游戏");
        StatisticEvent_SmallGameUtil.Quit();						//直接退出游戏

        return true;
    }

    /**
        *  
        *  亲密度升级----- 当前无网络
        * 
        * */
    bool OnActiveGame_NoNetwork_No()
    {

        LConsole.Log("联机激活游戏 - 无网络连接 - no - 锁定亲密度");
        // Choosing No keeps the game running but stops the per-level heart value from changing
        // until activation succeeds.
        Player.Instance.heartValueEachLevel_.canChange_ = false;

        return true;
    }


    #endregion



    #region 激活游戏 - 失败

    /**
        *  
        *  升级激活 - 失败了
        * 
        * */
    void ShowLevelUpActiveGame_FailedDlg()
    {

        UI_InfoDialogPanel dlg = UIManager.Instance.infoDialogPanel;
        dlg.textLabel.localizeText = "info_level_upgrade_failed_2";
        // Both buttons use the same callback, so any answer quits the game.
        dlg.OnNoFunc = ShowLevelUpActiveGame_FailedDlg_CallBack;
        dlg.OnOkFunc = ShowLevelUpActiveGame_FailedDlg_CallBack;

        dlg.Show();
    }



    /**
        *  
        *  服务器错误，没有收到返回消息
        * 
        * */
    bool ShowLevelUpActiveGame_ServerErrorDlg_Ok()
    {

        LConsole.Log("升级激活-服务器出错-重启游戏");
        StatisticEvent_SmallGameUtil.Quit();
        return true;
    }

    /**
        *  
        *  服务器错误，没有收到返回消息
        * 
        * */
    bool ShowLevelUpActiveGame_ServerErrorDlg_No()
    {

        LConsole.Log("升级激活-服务器出错-重启游戏");
        StatisticEvent_SmallGameUtil.Quit();
        return true;
    }


    /**
        *  
        *  升级激活失败回调
        *  退出游戏
        * 
        * */
    bool ShowLevelUpActiveGame_FailedDlg_CallBack()
    {

        LConsole.Log("升级激活-失败-退出游戏");
        StatisticEvent_SmallGameUtil.Quit();
        return true;
    }



    /**
      *  
      *  升级激活 -服务器错误
      * 
      * */
    void ShowLevelUpActiveGame_ServerErrorDlg()
    {
        UI_InfoDialogPanel dlg = UIManager.Instance.infoDialogPanel;
        dlg.textLabel.localizeText = "info_level_upgrade_server_error_2";          //服务器出错
        // Both buttons quit the game; only the logged text is shared.
        dlg.OnNoFunc = ShowLevelUpActiveGame_ServerErrorDlg_No;
        dlg.OnOkFunc = ShowLevelUpActiveGame_ServerErrorDlg_Ok;

        dlg.Show();
    }
    #endregion
}
