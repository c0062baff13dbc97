/*
 * Timed loading panel. Show starts three coroutines: one fills a sprite, one animates a "Loading"
 * label, and one hides the panel after loadingTime seconds. The fill grows by 0.06 every 0.06 s,
 * so it reaches 1 after 17 steps, about 1 s. The label cycles through zero to six dots every 0.1
 * s. The delayed hide then runs any callback set with SetOnDelayHide.
 */
using UnityEngine;
using System.Collections;

public class UI_LoadingPanel : UI_PanelBase
{
    public const float loadingTime = 2.5f;
    
    public UIFilledSprite sprite_;
    public UILabel loadingLabel;


    public delegate void DelayHideDelegate();
    DelayHideDelegate onDelayHide_;

    float fillAmount_;

    #region public

    public override void Show()
    {

        base.Show();
        // Stopping everything first keeps a repeated Show from running a second set of coroutines
        // and restarts the 2.5 s delay.
        StopAllCoroutines();
        sprite_.fillAmount = 0;
        StartCoroutine("SpriteCoroutine");

        StartCoroutine("DelayHide");


        StartCoroutine("LoadingLabelCoroutine");
        
    }


    public override void Hide()
    {
        StopCoroutine("LoadingLabelCoroutine");
        base.Hide();
    }
    
    
    IEnumerator LoadingLabelCoroutine()
    {
        string baseStr = "Loading";
        loadingLabel.text = baseStr;
        
        int count = 0;
        while (true)
        {
            yield return new WaitForSeconds(0.1f);
            
            count++;
            int num = count % 7;
            string s = baseStr;
            for (int ii = 0; ii < num; ii++)
            {
                s += ".";
            }
            loadingLabel.text = s;
        }
    }

    IEnumerator SpriteCoroutine()
    {
        fillAmount_ = 0;

        while (fillAmount_ < 1)
        {
            fillAmount_  += 0.06f;
            sprite_.fillAmount = fillAmount_;

            yield return new WaitForSeconds(0.06f);
        }
    }


    IEnumerator DelayHide()
    {
        yield return new WaitForSeconds(loadingTime);

        DelayHideDelegate onDelayHide = onDelayHide_;
        // The callback runs once and is cleared, and the panel hidden, before it runs, so a Show
        // it makes stays; set it again with SetOnDelayHide before each Show.
        onDelayHide_ = null;
        Hide();
        if (onDelayHide != null)
        {
            onDelayHide();
        }
    }

    public void SetOnDelayHide(DelayHideDelegate func)
    {
        onDelayHide_ = func;
    }

    #endregion  public

}
