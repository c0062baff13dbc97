// Stand-in for NGUI 2.x widgets as this game modified them (UIWidget, UILabel with localizeText, UISprite,
// UIFilledSprite, UITexture). Nothing is drawn: each widget holds its values. As in NGUI 2.x, a widget's
// size is its transform's scale.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	// The game's addition: takes a Localization key and shows its text in the current language.
	public string localizeText
	{
		set { text = Localization.instance.Get(value); }
	}
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UIFilledSprite : UISprite
{
	float mFillAmount = 1f;

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}

public class UITexture : UIWidget
{
	// A scene's texture widget holds a material; here a blank one.
	public Material material = new Material();

	// Sizes the widget to its texture.
	public void MakePixelPerfect()
	{
		Texture tex = material != null ? material.mainTexture : null;
		if (tex != null)
			transform.localScale = new Vector3(tex.width, tex.height, 1f);
	}
}
