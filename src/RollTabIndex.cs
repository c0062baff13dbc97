/*
 * Shows one page indicator as selected or not by switching its UISprite between two sprite names.
 */
using UnityEngine;

public class RollTabIndex : MonoBehaviour {
	
	
	public string selectedSprite = string.Empty;
	public string unselectedSprite = string.Empty;
	
	UISprite sprite_ = null;
	void Awake()
	{
		sprite_ = this.GetComponent<UISprite>();
	}
	
	
	void Start () {
	
	}
	
	bool selected_ = false;
	
	/// <summary>
	/// The setter changes spriteName at once, so Awake must already have fetched sprite_.
	/// </summary>
	public bool Selected{
		set{
			selected_ = value;
			
			if(selected_)
			{
				sprite_.spriteName = selectedSprite;
			}
			else
			{
				sprite_.spriteName = unselectedSprite;
			}
		}
		
		get{
			return selected_;
		}
	}
}
