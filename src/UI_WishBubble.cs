/*
 * A reusable wish bubble. A click marks the panel as clicked, swaps the normal texture for the
 * crash animation and notifies the panel. When the animation ends, the bubble deactivates itself
 * and reports to the panel. Reset restores the unbroken look so the bubble can be reused.
 */
using UnityEngine;

public class UI_WishBubble : MonoBehaviour
{
    
    public UITexture normalTexture_;
    public UITextureAnimation crashAnimTexture_;

    // 复用
    public void Reset()
    {
        normalTexture_.gameObject.SetActive(true);
        crashAnimTexture_.gameObject.SetActive(false);
    }

    void OnClick()
    {
        UI_WishPanel panel = UI_WishPanel.GetPanel();
        panel.hasClickBubble_ = true;

        // 破裂
        Crash();
        // The panel is notified after the crash animation has started.
        panel.OnBubbleClickToCrash(gameObject);
    }

    public void Crash()
    {
        normalTexture_.gameObject.SetActive(false);
        crashAnimTexture_.gameObject.SetActive(true);
        // The finish callback is set before Play so the bubble's deactivation is in place when the
        // animation ends.
        crashAnimTexture_.OnFinish = OnCrashAnimFinish;
        crashAnimTexture_.Play();
    }

    void OnCrashAnimFinish()
    {
        gameObject.SetActive(false);
        UI_WishPanel.GetPanel().OnBubbleCrashFinish();
    }

}
