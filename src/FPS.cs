/*
 * Shows a blue frame-rate label from the frames and seconds counted in Update. Both counters are
 * cleared each time updateInterval seconds run out.
 */
using UnityEngine;

public class FPS : MonoBehaviour {

    public float updateInterval = 0.1f;
	private float accum = 0;
	private float frames = 0;
	private float timeleft;

	void Start(){
		this.timeleft = this.updateInterval;
	}

	void Update(){
		this.timeleft -= Time.deltaTime;
		this.accum += Time.deltaTime;
		++frames;

		if (0 >= this.timeleft) {
			this.timeleft = updateInterval;
			this.accum = 0;
			this.frames = 0;
		}
	}

	void OnGUI()
	{
		// Right after a reset accum is 0, and dividing by it would show Infinity or NaN, so no
		// label is drawn.
		if (0 == this.accum) {
			return;
		} 

		GUI.color = Color.blue;
		// Example: 6 frames counted over 0.1 seconds show as 60.00.
		GUI.Label(new Rect(10, 0, 200, 20),  "FPS:" + (this.frames / this.accum).ToString("f2"));
	}
}
