/*
 * Plays a gain or loss effect on the head icon: the static icon is hidden while a looping head
 * animation and a one-off change-type animation play. When the change-type animation finishes,
 * OnFinish shows the icon again and hides all four effect objects. Both calls do nothing while the
 * player save is being read.
 */
using UnityEngine;

public class UI_PlayerState_Change_Effect : MonoBehaviour
{
	public GameObject headIconObj;
	
	public UISpriteAnimation headIcon_EffectObj_Add;
	public UISpriteAnimation headIcon_EffectObj_Sub;
	
	public UISpriteAnimation changeTypeObj_Add;
	public UISpriteAnimation changeTypeObj_Sub;
	
	public void Change_Add()
	{
		if(Player.Instance.isReadSave_)
		{
			return;
		}
		
		headIconObj.SetActive(false);
		
		headIcon_EffectObj_Add.gameObject.SetActive(true);
		headIcon_EffectObj_Add.PlayerOnce_ = false;
		headIcon_EffectObj_Add.Play();
		
		changeTypeObj_Add.gameObject.SetActive(true);
		changeTypeObj_Add.Play();
		// Within this class, this callback is the only place that shows the icon again.
		changeTypeObj_Add.OnFinish_ = OnFinish;
	}
	
	public void Change_Sub()
	{
		if(Player.Instance.isReadSave_)
		{
			return;
		}
		
		headIconObj.SetActive(false);
		
		headIcon_EffectObj_Sub.gameObject.SetActive(true);
		headIcon_EffectObj_Sub.PlayerOnce_ = false;
		headIcon_EffectObj_Sub.Play();
		
		changeTypeObj_Sub.gameObject.SetActive(true);
		changeTypeObj_Sub.Play();
		changeTypeObj_Sub.OnFinish_ = OnFinish;
	}
	
	private void OnFinish()
	{
		headIconObj.SetActive(true);
		
		headIcon_EffectObj_Add.gameObject.SetActive(false);
		headIcon_EffectObj_Sub.gameObject.SetActive(false);
		changeTypeObj_Add.gameObject.SetActive(false);
		changeTypeObj_Sub.gameObject.SetActive(false);
	}
}
