/*
 * Plays a ready-go intro. After 30 frames the ready object scales up and back down, then the go
 * object does the same, 0.5 seconds per step, and finally notifyStartObj receives GoGame. Each
 * step is chained by naming the next method in callWhenFinished, so renaming those methods breaks
 * the chain.
 */
using System.Collections;
using UnityEngine;

public class WelcomeStart : MonoBehaviour
{
    public GameObject readyObj;
    public GameObject goObj;
    public GameObject notifyStartObj;

    public AudioSource audioSource_;
    public AudioClip readyGoClip_;

    void Start()
    {
        StartCoroutine(Start_2());
    }

    IEnumerator Start_2()
    {
        // Counts end-of-frame waits, delaying the intro by 30 rendered frames rather than a fixed
        // time.
        int frameCount = 0;
        while (frameCount < 30)
        {
            frameCount++;
            yield return new WaitForEndOfFrame();
        }

        readyObj.SetActive(true);
        TweenScale tween = UITweener.Begin<TweenScale>(readyObj, 0.5f);
        tween.from = Vector3.zero;
        tween.to = Vector3.one;
        tween.eventReceiver = gameObject;
        tween.callWhenFinished = "OnReadyFinish_1";
        // The sound plays once, at the start of the ready tween, and only when both the clip and
        // the source are set.
        if (readyGoClip_ != null && audioSource_ != null)
        {
            audioSource_.PlayOneShot(readyGoClip_);
        }
    }

    void OnReadyFinish_1()
    {
        TweenScale tween = UITweener.Begin<TweenScale>(readyObj, 0.5f);
        tween.@from = Vector3.one;
        tween.to = Vector3.zero;
        tween.eventReceiver = gameObject;
        tween.callWhenFinished = "OnReadyFinish_2";
    }

    void OnReadyFinish_2()
    {
        readyObj.SetActive(false);
        goObj.SetActive(true);
        TweenScale tween = UITweener.Begin<TweenScale>(goObj, 0.5f);


        tween.from = Vector3.zero;
        tween.to = Vector3.one;
        tween.eventReceiver = gameObject;
        tween.callWhenFinished = "OnGoFinish_1";
    }

    void OnGoFinish_1()
    {
        TweenScale tween = UITweener.Begin<TweenScale>(goObj, 0.5f);
        tween.from = Vector3.one;
        tween.to = Vector3.zero;
        tween.eventReceiver = gameObject;
        tween.callWhenFinished = "OnGoFinish_2";
    }

    void OnGoFinish_2()
    {
        goObj.SetActive(false);

        // Without a notifyStartObj the sequence just ends with both objects hidden.
        if (notifyStartObj != null)
        {
            notifyStartObj.SendMessage("GoGame");
        }
    }
}
