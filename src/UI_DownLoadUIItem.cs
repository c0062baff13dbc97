using UnityEngine;

/// <summary>
/// A row of the download panel: one full pack, its name, size and icon (set by
/// UI_DownLoadPanel.InitPanel) and its state, kept current: the download's progress, or
/// downloaded / not downloaded.
/// </summary>
public class UI_DownLoadUIItem : MonoBehaviour
{
    [HideInInspector]
    public PakResConfig pakConfig_;

    public UILabel titleLabel_;
    public UILabel volumeLabel_;
    public UISprite iconSprite_;
    public UILabel stateLabel_;

    void Update()
    {
        if (pakConfig_ == null)
        {
            return;
        }
        int state = pakConfig_.GetState();
        if (state == 1)
        {
            stateLabel_.text = ((int)(Mathf.Clamp01(pakConfig_.downLoadProgress_) * 100)).ToString() + "%";
        }
        else
        {
            stateLabel_.localizeText = "info_pak_state_" + state;
        }
    }
}
