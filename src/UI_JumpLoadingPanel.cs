/*
 * Loading panel that fills a sprite and animates a "Loading" label. Show stops any running
 * coroutines and starts both again. The fill adds progressAdd_ every 0.5 s until it reaches 1. The
 * label cycles through zero to six dots every 0.1 s. Hide stops the label coroutine by name, and
 * deactivating the object stops the others.
 */
using UnityEngine;
using System.Collections;

public class UI_JumpLoadingPanel : UI_PanelBase
{
    public const float loadingTime = 2.5f;

    public UIFilledSprite sprite_;

    public const float progressSpeed_1 = 0.013f;
    public const float progressSpeed_2 = 0.1f;
    float fillAmount_;

    [HideInInspector]
    public float progressAdd_ = progressSpeed_1;


    public UILabel descLabel;
    public UILabel loadingLabel;

    public void Show()
    {
        gameObject.SetActive(true);
        StopAllCoroutines();
        sprite_.fillAmount = 0;
        StartCoroutine("SpriteCoroutine");

        StartCoroutine("LoadingLabelCoroutine");
    }

    public override void Hide()
    {
        gameObject.SetActive(false);
        StopCoroutine("LoadingLabelCoroutine");
    }

    IEnumerator SpriteCoroutine()
    {
        fillAmount_ = 0;

        while (fillAmount_ < 1)
        {
            fillAmount_ += progressAdd_;
            sprite_.fillAmount = fillAmount_;

            yield return new WaitForSeconds(0.5f);
        }
    }
    
    
    IEnumerator LoadingLabelCoroutine()
    {
        string baseStr = "Loading";
        loadingLabel.text = baseStr;

        int count = 0;
        while (true)
        {
            yield return new WaitForSeconds(progressSpeed_2);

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

}
