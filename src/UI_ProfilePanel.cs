/*
 * Hiding the profile panel also unloads its dynamically loaded prefab.
 */
using UnityEngine;
using NetworkProgram;

public class UI_ProfilePanel : UI_PanelBase 
{
	public override void Hide ()
	{
		base.Hide ();
		DynamicUIManager.Instance.UnLoadPrefab("UI_ProfilePanel");
	}
}
