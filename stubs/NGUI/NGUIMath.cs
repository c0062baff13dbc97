// Stand-in for NGUI 2.x NGUIMath and NGUITools: the members the game calls, with NGUI's arithmetic.
using System;
using UnityEngine;

public static class NGUIMath
{
	// NGUI steps a spring once per millisecond: each step covers strength/1000 of what is left.
	public static float SpringLerp(float from, float to, float strength, float deltaTime)
	{
		if (deltaTime > 1f)
			deltaTime = 1f;
		int ms = (int)Math.Round(deltaTime * 1000f);
		return to + (from - to) * (float)Math.Pow(1f - 0.001f * strength, ms);
	}

	// Each millisecond the offset grows by velocity * 0.06 and the velocity loses strength/1000 of itself.
	public static Vector2 SpringDampen(ref Vector2 velocity, float strength, float deltaTime)
	{
		if (deltaTime > 1f)
			deltaTime = 1f;
		int ms = (int)Math.Round(deltaTime * 1000f);
		float d = 1f - strength * 0.001f;
		float dn = (float)Math.Pow(d, ms);
		Vector2 offset = velocity * (0.06f * (d == 1f ? ms : (1f - dn) / (1f - d)));
		velocity = velocity * dn;
		return offset;
	}

	// The world-space box around every active widget under trans (a widget is its transform's unit square).
	public static Bounds CalculateAbsoluteWidgetBounds(Transform trans)
	{
		UIWidget[] widgets = trans.GetComponentsInChildren<UIWidget>();
		if (widgets.Length == 0)
			return new Bounds(trans.position, Vector3.zero);
		Bounds b = new Bounds(widgets[0].transform.position, Vector3.zero);
		foreach (UIWidget w in widgets)
		{
			b.Encapsulate(w.transform.TransformPoint(new Vector3(-0.5f, -0.5f, 0f)));
			b.Encapsulate(w.transform.TransformPoint(new Vector3(0.5f, 0.5f, 0f)));
		}
		return b;
	}

	// The offset that moves the rect (minRect..maxRect) inside the area, or, where the rect is the larger,
	// that makes it cover the area.
	public static Vector2 ConstrainRect(Vector2 minRect, Vector2 maxRect, Vector2 minArea, Vector2 maxArea)
	{
		Vector2 offset = Vector2.zero;
		float diffX = (maxRect.x - minRect.x) - (maxArea.x - minArea.x);
		float diffY = (maxRect.y - minRect.y) - (maxArea.y - minArea.y);
		if (diffX > 0f) { minArea.x -= diffX; maxArea.x += diffX; }
		if (diffY > 0f) { minArea.y -= diffY; maxArea.y += diffY; }
		if (minRect.x < minArea.x) offset.x += minArea.x - minRect.x;
		if (maxRect.x > maxArea.x) offset.x -= maxRect.x - maxArea.x;
		if (minRect.y < minArea.y) offset.y += minArea.y - minRect.y;
		if (maxRect.y > maxArea.y) offset.y -= maxRect.y - maxArea.y;
		return offset;
	}
}

public static class NGUITools
{
	// "RRGGBB" for NGUI's [RRGGBB] colour tags in label text.
	public static string EncodeColor(Color c)
	{
		int i = (Mathf.RoundToInt(c.r * 255f) << 16) | (Mathf.RoundToInt(c.g * 255f) << 8) | Mathf.RoundToInt(c.b * 255f);
		return (i & 0xFFFFFF).ToString("X6");
	}
}
