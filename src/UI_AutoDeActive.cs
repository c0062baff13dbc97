/*
 * Hides its own game object delayTime_ seconds after AutoDeactive is called.
 */
using UnityEngine;

public class UI_AutoDeActive : MonoBehaviour
{
	public float delayTime_ = 1f;

	public void AutoDeactive()
	{
		Invoke("DeActiveFun", delayTime_);
	}

	void DeActiveFun()
	{
		gameObject.SetActive(false);
	}

}
