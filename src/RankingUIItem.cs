/*
 * Holds one ranking row's labels: position, player name and score.
 */
using UnityEngine;

public class RankingUIItem : MonoBehaviour 
{
	public UILabel numLabel_;
	public UILabel nameLabel_;
	public UILabel descLabel_;
}
