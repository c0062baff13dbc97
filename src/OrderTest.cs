using UnityEngine;

/// <summary>
/// Empty component; it does nothing.
/// </summary>
public class OrderTest : MonoBehaviour {
	
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
