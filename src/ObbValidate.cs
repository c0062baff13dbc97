/*
 * On startup, checks for the expansion data files. With no storage path, it shows an OK dialog
 * that leads to Quit. With no main file, it asks whether to download and sends the answer to
 * ToFetchObb.
 */
using UnityEngine;

public class ObbValidate : MonoBehaviour
{

    // Use this for initialization
    void Awake()
    {
        string obbPath = GooglePlayDownloader.GetExpansionFilePath();

        if (obbPath == null)
        {
            ADUtils.AlertDialogOK("温馨提示", "当前外部存储设备(SDCard)是不可用", this.gameObject, "Quit");
        }
        else
        {
            string mainPath = GooglePlayDownloader.GetMainOBBPath(obbPath);
            string patchPath = GooglePlayDownloader.GetPatchOBBPath(obbPath);
            if (mainPath == null)
            {
                ADUtils.AlertDialogOKCancel("Confirm", "游\u620F\u9700\u8981\u989D\u5916\u6570\u636E\uFF0C\u60A8\u786E\u5B9A\u8981\u4E0B\u8F7D\u5417\uFF1F", this.gameObject, "ToFetchObb");
            }
        }
    }

    /// <summary>
    /// Receives the dialog answer: OK starts the download, and any other reply quits the
    /// application.
    /// </summary>
    void ToFetchObb(string r)
    {
        if (r == "OK")
        {
            GooglePlayDownloader.FetchOBB();
        }
        else
        {
            Quit(r);
        }
    }

    void Quit(string r)
    {
        Application.Quit();
    }



}
