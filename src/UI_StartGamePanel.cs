/*
 * Start-game panel whose Show and Hide only call the base panel's versions.
 */
using UnityEngine;

public class UI_StartGamePanel : UI_PanelBase
{
	public UI_StartGamePanel()
	{
	}

	public override void Hide()
	{
		base.Hide();
	}
	
	public override void Show()
	{
		base.Show();
	}
}
