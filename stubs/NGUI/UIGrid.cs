// Stand-in for NGUI 2.x UIGrid and UITable as this game modified them. Both lay out their active children
// in name order, at Start and on the next update after repositionNow is set. The grid puts them in a row
// cellWidth apart and keeps them, in that order, in sortedChild_ (the game's addition, saved with a prefab); the table puts them
// in a column, each below the one before it by its widgets' height.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public bool repositionNow;
	public Transform[] sortedChild_ = new Transform[0];

	void Start()
	{
		Reposition();
	}

	// The game keeps sortedChild_ with the prefab as its editor saved it: set when a prefab is read.
	void OnValidate()
	{
		sortedChild_ = UITable.ActiveChildrenByName(transform);
	}

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		sortedChild_ = UITable.ActiveChildrenByName(transform);
		for (int i = 0; i < sortedChild_.Length; ++i)
		{
			Transform t = sortedChild_[i];
			t.localPosition = new Vector3(cellWidth * i, 0f, t.localPosition.z);
		}
	}
}

public class UITable : MonoBehaviour
{
	public bool repositionNow;

	void Start()
	{
		Reposition();
	}

	void LateUpdate()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		float y = 0f;
		foreach (Transform t in ActiveChildrenByName(transform))
		{
			t.localPosition = new Vector3(0f, y, t.localPosition.z);
			Bounds b = NGUIMath.CalculateAbsoluteWidgetBounds(t);
			y -= Mathf.Abs(transform.InverseTransformPoint(b.max).y - transform.InverseTransformPoint(b.min).y);
		}
	}

	internal static Transform[] ActiveChildrenByName(Transform parent)
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < parent.childCount; ++i)
		{
			Transform t = parent.GetChild(i);
			if (t.gameObject.activeSelf)
				list.Add(t);
		}
		return list.OrderBy(t => t.name, StringComparer.Ordinal).ToArray();
	}
}
