/*
 * Modal panel that follows one slice download, described by currentConfig_. Show resets the
 * slider, blocks touch input and the lucky roll, and puts the localized name into the body text.
 * It also starts a coroutine that copies the download progress to the slider every 0.1 s. A failed
 * status cancels the download and opens the error panel. OnUnZipFinish runs onUnZipFinish_ and
 * hides, and closing asks for confirmation through the shared info dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_DownLoadSlicePanel : MonoBehaviour 
{
    public UISlider progressSlider_;
    public UILabel bodyLabel_;


    #region download status
    /// <summary>
    /// Set this before Show so the body text can name it. It is cleared whenever the download
    /// fails, is cancelled or finishes unzipping.
    /// </summary>
    public PakResConfig currentConfig_;

    public delegate void UnZipFinishDelegate();

    public UnZipFinishDelegate onUnZipFinish_;

    #endregion  download status

    public void OnSliceDownLoadStatus(int code, MWWW www)
    {
        if (code == MWWWStatus.STATUS_FAILED)
        {
            LConsole.LogError("下载分片出错， " + www.http.mStatusReason);
            if (currentConfig_ != null)
            {
                currentConfig_.CancelDownLoad();
            }
            currentConfig_ = null;
            Hide();
            UIManager.Instance.downLoadSliceErrorPanel_.Show();
        }
    }

    public void OnUnZipFinish()
    {
        // The config is cleared before the callback, and Hide then clears onUnZipFinish_, so the
        // callback has to be set again for each download.
        currentConfig_ = null;
        if (onUnZipFinish_ != null)
        {
            onUnZipFinish_();
        }
        Hide();
    }

    void OnCloseButtonClick()
    {
        UI_InfoDialogPanel dialogPanel = UIManager.Instance.infoDialogPanel;
        dialogPanel.textLabel.localizeText = "info_downslice_will_cancel_download_slice";
        dialogPanel.OnOkFunc = OnOk_ToCancelDownLoadSlice;
        dialogPanel.OnNoFunc = OnNo_NotCancelDownLoadSlice;
        dialogPanel.Show();
    }

    bool OnOk_ToCancelDownLoadSlice()
    {
        if (currentConfig_ != null)
        {
            currentConfig_.CancelDownLoad();
        }
        currentConfig_ = null;
        Hide();
        return true;
    }

    bool OnNo_NotCancelDownLoadSlice()
    {
        // Returning true lets the dialog close while the download keeps running.
        return true;
    }

    public void Show()
    {
        gameObject.SetActive(true);
        progressSlider_.sliderValue = 0;
        UIManager.Instance.uiTouchScreenManager.EnableOperate = false;

        StartCoroutine("UpdateProgressCoroutine");

        if (currentConfig_ != null)
        {
            string body = Localization.instance.Get("info_downslice_modal_dlg_body");
            string name = Localization.instance.Get("info_" + currentConfig_.name_);
            body = body.Replace("#name#", name);

            bodyLabel_.text = body;
        }

        if (DynamicUIManager.Instance.IsPrefabLoaded("UI_LuckyPanel"))
        {
            UIManager.Instance.LuckyPanel.canRollLucky_ = false;
        }
    }

    public void Hide()
    {
        // The early return keeps a second Hide from running the touch and lucky-roll restores
        // again.
        if (!gameObject.activeSelf)
            return;


        onUnZipFinish_ = null;
        
        StopAllCoroutines();
        gameObject.SetActive(false);
        UIManager.Instance.uiTouchScreenManager.EnableOperate = true;
        

        if (DynamicUIManager.Instance.IsPrefabLoaded("UI_LuckyPanel"))
        {
            UIManager.Instance.LuckyPanel.canRollLucky_ = true;
        }
    }

    IEnumerator UpdateProgressCoroutine()
    {
        while (true)
        {
            if (currentConfig_ != null)
            {
                progressSlider_.sliderValue = Mathf.Clamp01(currentConfig_.downLoadProgress_);
            }
            yield return new WaitForSeconds(0.1f);
        }
    }
}
