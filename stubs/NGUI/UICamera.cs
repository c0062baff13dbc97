// Stand-in for NGUI 2.x UICamera: only the touch NGUI is handling. NGUI sets currentTouch while it sends
// a touch's events (OnPress, OnClick...) and clears it after; here the host does that when it clicks.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
		public GameObject current;
		public GameObject pressed;
	}

	public static MouseOrTouch currentTouch;
}
