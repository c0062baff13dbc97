/*
 * Result panel shown and hidden through the fade helper. Its share button captures the screen,
 * waits ShareUtil.CaptureDelayTime, then shares a message with a download link built from ADKey.
 */
using System.Collections;
using UnityEngine;

public class SmallGame_ResultPanel : MonoBehaviour
{
    public UILabel scoreLabel;
    public UILabel historyScoreLabel;
    public GameObject newTapeObj;
    public GameObject oldTapeObj;
    public UITextureAnimation_2 newTape_Anim;

    public GameObject goldObject;
    public UILabel goldLabel;

    bool canClickShareButton_ = true;

    public void Show()
    {
        Panel_FadeEffect.ShowPanel(gameObject, null);
    }

    public void Hide()
    {
        Panel_FadeEffect.HidePanel(gameObject, null);
    }

    void OnShareButton()
    {
        if (!canClickShareButton_)
        {
            return;
        }

        // The flag blocks repeat clicks; Invoke restores it after 4 seconds whether or not sharing
        // has finished.
        canClickShareButton_ = false;
        Invoke("TimeOutResetShareButton", 4.0f);

        Debug.Log(" ### small game share button click");
        string filePath = ShareUtil.CaptureScreen();
        // Started by name, which passes filePath as the coroutine's single argument.
        StartCoroutine("CaptureScreenScoroutine", filePath);
    }

    void TimeOutResetShareButton()
    {
        canClickShareButton_ = true;
    }

    IEnumerator CaptureScreenScoroutine(string filePath)
    {
        yield return new WaitForSeconds(ShareUtil.CaptureDelayTime);

        // The link is the package name and version joined with a dot, followed by .apk.
        string apkUrlPath = "http://www.gameshare.example/gameserver/games/apk/" + ADKey.package + "." + ADKey.version + ".apk";
        LConsole.Log("分享地址 ： " + apkUrlPath);

        SNSUtils.share(gameObject, "我在陪芳芳玩小游戏时又刷新了新的纪录，来看看你能不能达到和我一样的高度。" + apkUrlPath, filePath);
    }
}
