/*
 * On a background click, calls SelectError on zhaoChaMain, then shows and plays ZhaoCha_UI's error
 * effect where the touch landed.
 */
using UnityEngine;


public class ZhaoCha_Bg_Btn : MonoBehaviour {

	public ZhaoChaMain zhaoChaMain;

	public Camera theCam;

	void OnClick()
	{
		zhaoChaMain.SelectError ();

		UICamera.MouseOrTouch mot = UICamera.currentTouch;
		// Converts the touch point to world space at depth 0, then to the effect parent's local
		// space.
		Vector3 pos = theCam.ScreenToWorldPoint( new Vector3( mot.pos.x, mot.pos.y, 0 ) );

		Vector3 localPos = ZhaoCha_UI.Instance.errorEffectObj.transform.parent.InverseTransformPoint( pos );
		ZhaoCha_UI.Instance.errorEffectObj.transform.localPosition = localPos;

		ZhaoCha_UI.Instance.errorEffectObj.SetActive( true );
		ZhaoCha_UI.Instance.errorEffectObj.GetComponent<UISpriteAnimation>().Play();

	}

}
