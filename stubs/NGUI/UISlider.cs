// Stand-in for NGUI 2.x UISlider: holds its value (0..1); nothing is drawn. As in NGUI, a change of the
// value sends functionName(value) to eventReceiver, and a drag along it moves the value (here the slider
// is Length pixels long).
using UnityEngine;

public class UISlider : MonoBehaviour
{
	const float Length = 100f;

	public GameObject eventReceiver { get; set; }	// a property, so no placeholder fills it
	public string functionName = "OnSliderChange";

	float mValue = 1f;

	public float sliderValue
	{
		get { return mValue; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == mValue)
				return;
			mValue = v;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, v, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnDrag(Vector2 delta)
	{
		sliderValue += delta.x / Length;
	}
}
