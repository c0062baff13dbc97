using UnityEngine;

/// <summary>
/// Keeps a roll tab's camera inside the widget bounds of its current page (the same rule as
/// UI_Scroll's ConstrainToBounds, for a page and camera given by the caller).
/// </summary>
public class CameraConstrain
{
	private Bounds mBounds;

	public void CalculateBounds(Transform root)
	{
		mBounds = NGUIMath.CalculateAbsoluteWidgetBounds(root);
	}

	/// <summary>
	/// Springs the camera back inside the bounds; false when it is already inside.
	/// </summary>
	public bool ConstrainToBounds(Transform root, Camera cam)
	{
		if(root == null || root.childCount == 0 || cam == null)
		{
			return false;
		}

		Vector3 min = cam.ScreenToWorldPoint(new Vector3(cam.rect.xMin * Screen.width, cam.rect.yMin * Screen.height, 0));
		Vector3 max = cam.ScreenToWorldPoint(new Vector3(cam.rect.xMax * Screen.width, cam.rect.yMax * Screen.height, 0));

		Vector3 offset = NGUIMath.ConstrainRect(new Vector2(mBounds.min.x, mBounds.min.y), new Vector2(mBounds.max.x, mBounds.max.y), min, max);
		if(offset.magnitude > 0.005f)
		{
			SpringPosition sp = SpringPosition.Begin(cam.gameObject, cam.transform.position - offset, 13f);
			sp.ignoreTimeScale = true;
			sp.worldSpace = true;
			return true;
		}

		return false;
	}
}
