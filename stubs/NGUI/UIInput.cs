// Stand-in for NGUI 2.x UIInput: holds the typed text; nothing is drawn and no keyboard opens. Typed
// characters arrive as NGUI's UICamera sends them to the selected input: OnInput(string), where '\b'
// deletes the last character.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	void OnInput(string input)
	{
		foreach (char c in input)
			mText = c == '\b' ? (mText.Length > 0 ? mText.Substring(0, mText.Length - 1) : mText) : mText + c;
	}
}
