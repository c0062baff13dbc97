/*
 * Each frame, compares the player's hunger, mood and health with two thresholds and drives a
 * flashing overlay and the head sprite to match. Any stat under 30 plays the flash at 10 frames
 * per second, under 60 at 5, otherwise the flash is hidden. The two flags record which level is
 * running.
 */
using UnityEngine;

public class UI_HeadIcon : MonoBehaviour
{
	public const int Value_1 = 60;
	public const int Value_2 = 30;

	public const float speed_1 = 5f;
	public const float speed_2 = 10f;
	
	
	public GameObject flashObject;
	private bool has_effect_1 = false;
	private bool has_effect_2 = false;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	private void StartEffect(float timeValue,bool effect_1,bool effect_2)
	{
		// Returns early while the requested level is already playing, so the animation isn't
		// restarted every frame; switching level resets both flags and restarts at the new rate.
		if(effect_1 && has_effect_1)
			return;
		if(effect_2 && has_effect_2)
			return;
		
		has_effect_1 = effect_1;
		has_effect_2 = effect_2;
		
		flashObject.SetActive(true);
		
		UISpriteAnimation sa = flashObject.GetComponent<UISpriteAnimation>();
		//timeValue值越大，效果越快
		sa.framesPerSecond = (int)timeValue;
		sa.PlayerOnce_ = false;
		sa.Play();
	}
	
	private void StopEffect()
	{
		has_effect_1 = false;
		has_effect_2 = false;
		
		flashObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update ()
	{
		bool effect_1 = false;
		bool effect_2 = false;
			
		if(Player.Instance.hungeryValue_.Value < Value_2
			||Player.Instance.moodValue_.Value < Value_2
			||Player.Instance.healthValue_.Value < Value_2)
		{
			effect_2 = true;
		}
		if(Player.Instance.hungeryValue_.Value < Value_1
			|| Player.Instance.moodValue_.Value < Value_1
			|| Player.Instance.healthValue_.Value < Value_1)
		{
			effect_1 = true;
		}
		
		if(effect_2)
		{
			StartEffect(speed_2,false,true);
		}
		else if(effect_1)
		{
			StartEffect(speed_1,true,false);
		}
		else
		{
			StopEffect();
		}
		
		
		//根据状态设置不同的图片
		UISprite sprite = UIManager.Instance.playerStateChangeEffect.headIconObj.GetComponent<UISprite>();
		if (sprite!=null)
		{
			// effect_1 is also true whenever effect_2 is, since any value under 30 is under 60, so
			// both levels use the same sprite.
			if(effect_1)
			{
				sprite.spriteName = "girl04";
			}
			else
			{
				sprite.spriteName = "game_ub05";
			}
		}
	}
}
