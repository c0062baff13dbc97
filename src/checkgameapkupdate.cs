/*
 * Decides whether the installed APK must be upgraded before play. Check first marks the update as
 * forced. While offline it reuses the last stored server answer; online it posts package, version
 * and channel to the update URL. A reply with mustupgrade true stores the flag and download URL,
 * then shows a dialog. A false answer stores 0. Empty or unparsable replies, failed operations and
 * request errors only clear the static flag. In the dialog, OK opens the URL and No quits the
 * game.
 */
using UnityEngine;
using System.Text;

using ICSharpCode.SharpZipLib.Zip;





/**
 * 
 * 检查程序apk是否有更新
 * 
 * */
public class CheckGameApkUpdate
{
    /// <summary>
    /// Download URL for the new APK. It is cleared at the start of each online check and filled
    /// from the reply or from the stored value.
    /// </summary>
    string apkUrl_ = string.Empty;      

    #region 单例
    private CheckGameApkUpdate()
    { }

    static private CheckGameApkUpdate instance_ = new CheckGameApkUpdate();
    static public CheckGameApkUpdate Instance
    {
        get
        {
            return instance_;
        }
    }

    static public bool IsForceUpdateApk_ = false; //默认不强制升级
    
    #endregion

    #region 强制apk升级


    /**
     * 有网络默认也不需要更新
     * 只有当服务器端返回当前过于久版本需要更新
     * */
    public void Check()
    {
        // Set before either branch, so anything reading the flag while the request is pending sees
        // a forced update until a callback clears it.
        IsForceUpdateApk_ = true;      //默认为强制更新

        if (Application.internetReachability == NetworkReachability.NotReachable)      //没有网络连接
        {
            // The offline decision reuses the last online answer: 1 stays stored, and forced while
            // offline, until an online check says no update is needed.
            if (SecurityPrefs.GetInt("LoveGirlShouldUpdateApk", 0) == 1)                //检查 - 上次是否需要更新
            {
                LConsole.Log("断网状态下-上次需要强制升级-这次也需要");
                apkUrl_ = SecurityPrefs.GetString("LoveGirlUpdateApkUrl", string.Empty);
                IsForceUpdateApk_ = true;         //上次需要更新 - 这次也需要
                ShowApkNeedToUpdateDlg();
            }
            else
            {
                LConsole.Log("断网状态下-上次不需要升级-这次也不需要");
                IsForceUpdateApk_ = false;      //上次不需要更新 - 这次也不需要了
            }
        }
        else
        {
            Check_HasNetwork();
        }
        



    }

    public void Check_HasNetwork()
    {
        // Clearing first means the OK button never opens a URL left over from an earlier check.
        apkUrl_ = string.Empty;
        LConsole.Log("apk版本验证");

        string str = "packagename=" + ADKey.package +
            "&version=" + ADKey.version +
            "&Channel=" + ADKey.channel +
            "&platform=android";

        MWWW.Request(LoveGirlUrl.Url_ApkUpdate, System.Text.Encoding.UTF8.GetBytes(str))
            .RegisterOnResultByte(OnApkUpdate)
            .RegisterOnError(OnApkUpdate_Error)
            .Begin();
    }



    /**
     * 通过检测，不需要强制升级apk
     * */
    void OnApkUpdate(byte[] bytes, string www)
    {
        string str = System.Text.Encoding.UTF8.GetString(bytes);
        LConsole.Log("检查apk升级，服务器返回 ： " + str);

        if (string.IsNullOrEmpty(str))
        {
            LConsole.LogError("检查apk升级，服务器返回的字符串为空 - 不强制升级");
            OnDoNotNeedToUpdate();
            return;
        }

				// A parse failure clears the force flag but leaves the stored answer untouched, so
				// the next offline start still follows the previous online result.
				LitJson.JsonData rootJson = null;
				try{
						rootJson = LitJson.JsonMapper.ToObject(str);
				}catch(System.Exception)
				{
						LConsole.LogError("apk 升级， json格式错误");
						IsForceUpdateApk_ = false;
						return ;
				}

        // A failed operation also leaves the stored answer unchanged; only a clear mustupgrade
        // answer rewrites it.
        if (!(bool)rootJson["success"])   //服务器操作失败
        {
            LConsole.LogError("检查apk升级，服务器操作失败 - 不强制升级");
            OnDoNotNeedToUpdate();
            return;
        }

        LitJson.JsonData result = rootJson["result"];

        if ((bool)result["mustupgrade"])                  //apk需要强制升级
        {
            LConsole.Log("当前apk必须升级");

            apkUrl_ = result["url"].ToString(); 			//新版本apk下载url
            LConsole.Log("新版本apk的下载url ： " + apkUrl_);


            // Saved immediately so a later offline start still enforces the upgrade and knows
            // where to download it.
            SecurityPrefs.SetInt("LoveGirlShouldUpdateApk", 1);                         //记录 - 这次需要更新
            SecurityPrefs.SetString("LoveGirlUpdateApkUrl", apkUrl_);                   //apk下载地址
            SecurityPrefs.Save();


            OnNeedToUpdate();
        }
        else
        {
            LConsole.Log("当前apk不需要升级");
            // Storing 0 is the only way a previously forced update stops being enforced offline.
            SecurityPrefs.SetInt("LoveGirlShouldUpdateApk", 0);                         //记录 - 这次不需要更新
            SecurityPrefs.Save();
            OnDoNotNeedToUpdate();
        }



    }


    /**
     * 
     * 服务器出错
     * */
    void OnApkUpdate_Error(string error, string www)
    {
        LConsole.Log("apk升级验证，服务器返回出错 ： " + error + "。 www : " + www);
        OnDoNotNeedToUpdate();
    }

    /**
     * 当前版本不需要强制升级
     * */
    void OnDoNotNeedToUpdate()
    {
        IsForceUpdateApk_ = false;
    }

    /**
     * 服务器说，需要强制升级
     * */
    void OnNeedToUpdate()
    {
        IsForceUpdateApk_ = true;
        // The flag is already true from Check; this call also raises the blocking dialog.
        ShowApkNeedToUpdateDlg();
    }






    #endregion




    #region 当需要强制升级时

    /**
     * 出提示框，提示强制升级
     * */
    void ShowApkNeedToUpdateDlg()
    {
        UI_InfoDialogPanel dlg = UIManager.Instance.infoDialogPanel;
        dlg.textLabel.localizeText = "info_need_to_update_apk";
        dlg.OnOkFunc = ShowApkNeedToUpdateDlg_Ok;
        dlg.OnNoFunc = ShowApkNeedToUpdateDlg_No;
        dlg.Show();
    }


    /**
     * 强制升级 - 点击ok
     * */
    bool ShowApkNeedToUpdateDlg_Ok()
    {
        // apkUrl_ comes from the server reply or, offline, from the stored URL.
        LConsole.Log("打开apk升级url ： " + apkUrl_);

				ADUtils.Upgrade (apkUrl_);

        return false;     //打开url后，不关掉确认面板
    }
    
    /**
     * 强制升级 -选择no
     * */
    bool ShowApkNeedToUpdateDlg_No()
    {
        //若选择了不升级，整个游戏都退出
        LConsole.Log("检测到apk需要升级，选择了不升级，退出游戏");
        StatisticEvent_SmallGameUtil.Quit();
        return true;
    }
    #endregion
}
