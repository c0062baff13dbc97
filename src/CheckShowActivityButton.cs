using UnityEngine;

/// <summary>
/// Polled by MainGame every frame: the activity button shows while ActivityConfig lists an
/// activity that the activity panel offers (the money tree gets no item there, so it alone does
/// not count).
/// </summary>
public class CheckShowActivityButton
{
	public void Update()
	{
		bool show = false;
		foreach (ActivityConfig cf in ActivityConfig.dict_.Values)
		{
			if (cf.activityType_ != Activitys.ActivityType.MoneyTree)
			{
				show = true;
				break;
			}
		}

		GameObject buttonObj = UIManager.Instance.activityOpenButton_.gameObject;
		if (buttonObj.activeSelf != show)
		{
			buttonObj.SetActive(show);
		}
	}
}
