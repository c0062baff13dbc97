/*
 * Shows or hides an NGUI panel and an optional mask. Showing activates them and fades every child
 * widget in from transparent over fadeTime_ seconds; hiding deactivates them at once with no fade.
 */
using UnityEngine;

public class Panel_FadeEffect
{
    public const float fadeTime_ = 1.0f;

    public static void FadeIn(GameObject obj)
    {
        // Passing true includes inactive children, so widgets switched off under the panel still
        // get a tween.
        UIWidget[] widgetList = obj.GetComponentsInChildren<UIWidget>(true);
        for (int i = 0; i < widgetList.Length; i++)
        {
            TweenColor tc = UITweener.Begin<TweenColor>(widgetList[i].gameObject, fadeTime_);
            tc.method = UITweener.Method.EaseInOut;
            UILabel label = widgetList[i] as UILabel;
            // Labels fade from transparent black, other widgets from transparent white. Both end
            // at the widget's colour as read at call time.
            if (label != null)
            {
                tc.from = new Color(0f, 0f, 0f, 0f);
                tc.to = label.color;
            }
            else
            {
                tc.from = new Color(1f, 1f, 1f, 0f);
                tc.to = widgetList[i].color;
            }
        }
    }

    public static void ShowPanel(GameObject panelObj, GameObject panelMask)
    {
        if (panelObj.activeSelf)
        {
            return;
        }

        panelObj.SetActive(true);
        FadeIn(panelObj);

        if (panelMask != null)
        {
            panelMask.SetActive(true);
            FadeIn(panelMask);
        }
    }

    public static void HidePanel(GameObject panelObj, GameObject panelMask)
    {
        if (!panelObj.activeSelf)
        {
            return;
        }

        panelObj.SetActive(false);

        if (panelMask != null)
        {
            panelMask.SetActive(false);
        }
    }
}
