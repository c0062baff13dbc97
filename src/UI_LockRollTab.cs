/*
 * Roll tab that lists the locks, one page for each of three types. Awake and OnDestroy add and
 * remove four help-guide objects and refresh the help panel. InitUI_Lock fills the pages in sorted
 * order: page i gets type i+1 locks. Each lock is created from the LockUIItem prefab inside the
 * page's first child, and then that grid is laid out again.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_LockRollTab : MonoBehaviour 
{

    public GameObject finger_video_1;

    public GameObject finger_video_8;
    
    public GameObject finger_video_14;

    public GameObject finger_lock_fanye;


    public GameObject help10_fix_view_on_video_14;



	private void Awake()
    {
        RegisterHelpObject();
		UIManager.Instance.HelpPanel.SetAllOuterObject();
	}

    void OnDestroy()
    {
        UnRegisterHelpObject();
		UIManager.Instance.HelpPanel.SetAllOuterObject();
    }




    void RegisterHelpObject()
    {
        DynamicUIManager.Instance.AddHelpObject(finger_video_1);
        DynamicUIManager.Instance.AddHelpObject(finger_video_8);
        DynamicUIManager.Instance.AddHelpObject(finger_video_14);
        DynamicUIManager.Instance.AddHelpObject(finger_lock_fanye);
    }

    void UnRegisterHelpObject()
    {
        DynamicUIManager.Instance.RemoveHelpObject(finger_video_1);
        DynamicUIManager.Instance.RemoveHelpObject(finger_video_8);
        DynamicUIManager.Instance.RemoveHelpObject(finger_video_14);
        DynamicUIManager.Instance.RemoveHelpObject(finger_lock_fanye);
    }

    public static void InitUI_Lock()
    {
        for (int ii = 0; ii < 3; ++ii)
        {
            // sortedChild_ is read at indices 0 to 2, so the tab grid needs at least three sorted
            // children, each with a grid as its first child.
            Transform gridTransform = UIManager.Instance.lockRollTab_.tabGrid.sortedChild_[ii].GetChild(0);
            InitUI_LockTab_ById(ii + 1, gridTransform);
        }
    }
    

    static void InitUI_LockTab_ById(int typeId, Transform gridTransform)
    {
        
        List<LockConfig> lockConfigList = LockConfig.GetByType(typeId);

        // The prefab is loaded once per type and used for every item of that type; the loop index
        // gives each item its slot.
        GameObject lockPrefab = Resources.Load("DynamicUIWidget/Lock/LockUIItem", typeof(GameObject)) as GameObject;
        for (int ii = 0; ii < lockConfigList.Count; ++ii)
        {
            LockConfig _cf = lockConfigList[ii];
            UI_LockUtil.CreateLockUIItem(lockPrefab, _cf, gridTransform, typeId, ii, -1);
        }
        
        gridTransform.GetComponent<UIGrid>().repositionNow = true;
    }
}
