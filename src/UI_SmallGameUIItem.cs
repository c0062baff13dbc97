/*
 * Inspector-wired labels and icon for one small-game slot. An id of 0 marks the slot as empty.
 */
using UnityEngine;

public class UI_SmallGameUIItem : MonoBehaviour
{
	public UILabel nameLabel;
	public UILabel descLabel;
	public UITexture iconTexture;

	public UILabel hungerLabel;
	public UILabel healthLabel;
	public UILabel moodLabel;
	public UILabel actionLabel;
	
	public int smallGameId_;
}
