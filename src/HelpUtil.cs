using UnityEngine;

public static class HelpUtil
{
	/// <summary>
	/// A finger marker whose panel is not loaded is null (or already destroyed); it is skipped.
	/// </summary>
	public static void SetActiveSafe(GameObject obj, bool active)
	{
		if (obj != null)
		{
			obj.SetActive(active);
		}
	}
}
