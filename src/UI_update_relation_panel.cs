/*
 * Unloads the "update_relation_panel" prefab through DynamicUIManager whenever OnFinish is called.
 */
using UnityEngine;

public class UI_update_relation_panel : MonoBehaviour
{
    public GameObject relationEffectBgObj_;
    public GameObject relationEffectNameObj_;


    public void OnFinish()
	{
		DynamicUIManager.Instance.UnLoadPrefab("update_relation_panel");
	}
}
