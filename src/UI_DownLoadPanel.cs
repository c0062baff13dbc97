/*
 * Lists downloadable resource packs in a table. The static InitPanel builds one item for each pack
 * in PakManager's sorted list, skipping packs that are in the streaming assets path. The close
 * button hides the panel, and the download-all button asks PakManager to fetch every pack.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_DownLoadPanel : UI_PanelBase
{
    public GameObject downLoadUIItemPrefab_;
    public UITable downLoadUIItemTable_;


    void OnCloseButton()
    {
        Hide();
    }
    void OnDownLoadAllButton()
    {
        PakManager.Instance.DownLoadAll();
    }


    public static void InitPanel(UI_DownLoadPanel downLoadPanel)
    {
        LConsole.Log("初始化下载面板");


        GameObject itemPrefab = downLoadPanel.downLoadUIItemPrefab_;
        List<PakResConfig> sortedList = PakManager.Instance.GetSortedList(1);
        for (int i = 0; i < sortedList.Count; ++i)
        {
            PakResConfig pakConfig = sortedList[i];

            if (pakConfig.IsInStreamAssetsPath())
            {
                continue;
            }

            GameObject obj = Instantiate(itemPrefab) as GameObject;
            // Named after its index in the sorted list (000, 001, ...) so the table keeps that
            // order even when skipped packs leave gaps.
            obj.name = i.ToString("D3");
            obj.transform.parent = downLoadPanel.downLoadUIItemTable_.transform;
            obj.transform.localScale = Vector3.one;

            UI_DownLoadUIItem item_SC = obj.GetComponent<UI_DownLoadUIItem>();
            item_SC.pakConfig_ = pakConfig;
            item_SC.titleLabel_.localizeText = pakConfig.name_;
            // The size is shown with three decimals followed by "MB".
            item_SC.volumeLabel_.text = pakConfig.volumeSize_.ToString("F3") + "MB";

            // The sprite name is the hundreds part of uiIndex_ minus one. For example, uiIndex_
            // 205 gives 205 / 100 - 1 = 1, so the sprite is "1".
            int imageIndex = pakConfig.uiIndex_ / 100 - 1;
            item_SC.iconSprite_.spriteName = imageIndex.ToString();



        }

        downLoadPanel.downLoadUIItemTable_.repositionNow = true;
    }

}
