using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lets queued objects bubble up one after another: each is shown, rises for lifeTime_ seconds
/// and is hidden again (destroyed when destroyOnFinish_ is set).
/// </summary>
public class BubblingEmitter : MonoBehaviour
{
	public float interval_ = 0.3f;		//两个之间的间隔
	public float riseSpeed_ = 80f;		//上升速度
	public float lifeTime_ = 1.2f;
	public bool destroyOnFinish_ = false;

	Queue<Transform> queue_ = new Queue<Transform>();
	List<Transform> rising_ = new List<Transform>();
	List<float> age_ = new List<float>();
	float wait_ = 0f;

	public void Enqueue(Transform t)
	{
		t.gameObject.SetActive(false);
		queue_.Enqueue(t);
	}

	void Update()
	{
		wait_ -= Time.deltaTime;
		if (wait_ <= 0f && queue_.Count > 0)
		{
			wait_ = interval_;
			Transform t = queue_.Dequeue();
			t.gameObject.SetActive(true);
			rising_.Add(t);
			age_.Add(0f);
		}

		for (int i = rising_.Count - 1; i >= 0; --i)
		{
			Transform t = rising_[i];
			age_[i] += Time.deltaTime;
			t.localPosition += new Vector3(0f, riseSpeed_ * Time.deltaTime, 0f);

			if (age_[i] >= lifeTime_)
			{
				rising_.RemoveAt(i);
				age_.RemoveAt(i);
				t.gameObject.SetActive(false);
				if (destroyOnFinish_)
				{
					Destroy(t.gameObject);
				}
			}
		}
	}
}
