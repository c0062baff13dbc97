using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Floating "+N" texts: one label per entry of the table (key: BubbleFontType, value: the text
/// UIUtil.AddToHashTable made), bubbled up by the emitter in the order of the font types.
/// </summary>
public class BubblingController : MonoBehaviour
{
	public BubblingEmitter emitter_;

	public void ShowBubbling(Hashtable table)
	{
		emitter_.destroyOnFinish_ = true;

		List<int> keys = new List<int>();
		foreach (object key in table.Keys)
		{
			keys.Add((int)key);
		}
		keys.Sort();

		foreach (int key in keys)
		{
			GameObject obj = new GameObject(((BubbleFontType)key).ToString());
			obj.transform.parent = emitter_.transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			obj.AddComponent<UILabel>().text = (string)table[key];
			emitter_.Enqueue(obj.transform);
		}
	}
}
