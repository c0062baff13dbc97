using UnityEngine;

/// <summary>
/// One difference in the spot-the-difference picture. It lies above ZhaoCha_Bg_Btn, which takes the
/// taps that miss every difference.
/// </summary>
public class ZhaoCha_Right_Btn : MonoBehaviour {

	public ZhaoChaMain zhaoChaMain;

	void OnClick()
	{
		zhaoChaMain.SelectRight (this);
	}

}
