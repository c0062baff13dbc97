/*
 * Instantiates a lock item from the prefab, records it in the config's item list, places it under
 * the parent, picks its icon sprite by type and verifies it.
 */
using UnityEngine;

public class UI_LockUtil {

	public static UI_LockUIItem CreateLockUIItem(GameObject prefab, LockConfig cf , Transform parentTransform , int typeId,int index, int myLayer = -1)
	{
		GameObject newItem =UnityEngine.Object.Instantiate(prefab) as GameObject;
		cf.itemObjectList_.Add(newItem);
		// The default of -1 keeps the prefab's own layer.
		if (myLayer != -1)
		{
			newItem.layer = myLayer;
		}
		newItem.transform.parent = parentTransform;
		// The "D3" format pads to three digits, so index 7 gives the name "007".
		newItem.name = index.ToString("D3");
		newItem.transform.localScale = Vector3.one;

		UI_LockUIItem item = newItem.GetComponent<UI_LockUIItem>();
		item.cf_ = cf;
		// A typeId of 1 uses url_1_, 2 prefixes icon_ with "frame_cjtx", and any other value uses
		// icon_ unchanged.
		if(typeId == 1)
			{
				item.iconSprite.spriteName = cf.url_1_;
			} 
			else if(typeId == 2)
			{
				item.iconSprite.spriteName = "frame_cjtx" + cf.icon_;
			}
			else
			{
				item.iconSprite.spriteName = cf.icon_;
			}
		item.Verify();
		return item;
	}
}
