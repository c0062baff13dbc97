/*
 * Plays looping background music through UIManager's shared loop source at the player's music
 * volume, fades it out before a clip change, and picks a one-shot UI sound from a clicked object's
 * name. The fade coroutine ends by calling PlayMusic, which restores the volume.
 */
using UnityEngine;
using System.Collections;

public class NGUI_AudioEvent
{
    public string objectName = string.Empty;
    public GameObject go;
}
public class AudioManager : MonoBehaviour
{
    public void PlayMusic(AudioClip music)
    {
        UIManager.Instance.loopAudio.clip = music;
        UIManager.Instance.loopAudio.loop = true;
        UIManager.Instance.loopAudio.volume = Player.Instance.audioMusicVolume_;
        UIManager.Instance.loopAudio.Play();
    }

    public void CrossFadeMusic(AudioClip music)
    {
        // Duration and clip share one object array because a coroutine started by name receives a
        // single argument.
        StartCoroutine("CrossCoroutine", new object[] { 0.2f, music });
    }

    IEnumerator CrossCoroutine(object[] argArr)
    {
        float timeValue = (float)argArr[0];
        AudioClip music = argArr[1] as AudioClip;
        int count = 10;
        float freq = timeValue / count;
        float curVolume = UIManager.Instance.loopAudio.volume;
        while (count > 0)
        {
            --count;
            // Each of the ten steps waits 0.2 / 10 = 0.02 s, and volume drops 1.0, 0.1, 0.01, down
            // to 1e-10.
            curVolume *= 0.1f;
            UIManager.Instance.loopAudio.volume = curVolume;
            yield return new WaitForSeconds(freq);
        }
        PlayMusic(music);
    }

    public void OnNGUIEvent(NGUI_AudioEvent audioEvent)
    {
		// The first matching substring wins; "nosound" names stay silent, and others sound only if
		// the object or a child has a UIWidget.
		string str = audioEvent.objectName.ToLower();
		if (str.Contains("close"))
		{
			UIManager.Instance.PlayOneShot(UIManager.Instance.audioReferenceList_.guan_bi);
		} else if (str.Contains("_fanye"))
		{
			UIManager.Instance.PlayOneShot(UIManager.Instance.audioReferenceList_.fan_ye);
		} else if (str.Contains("achievementgetbutton"))
		{
			UIManager.Instance.PlayOneShot(UIManager.Instance.audioReferenceList_.gai_zhang);
		} else if (!str.Contains("nosound"))
		{
			if (audioEvent.go.GetComponent<UIWidget>() != null || audioEvent.go.GetComponentInChildren<UIWidget>() != null)
			{
				UIManager.Instance.PlayOneShot(UIManager.Instance.audioReferenceList_.an_jian);
			}
		}
    }
}
