/*
 * Result of a ranking call: the list name, a success flag, entries from storage or a JSON reply,
 * and the player's rank from the plain-text rank file, which stays 0 when not found.
 */
using UnityEngine;
using System.Collections.Generic;  


public class RankingResponse
{
	private string rankingListName; 
	private bool success; 
	private List<RankingInfo> rankingInfoList; 
	private int myRanking; 
	
	public RankingResponse()
	{
	}
	
	public bool Success {
		get {
			return success;
		}
		set {
			success = value;
		}
	}

	public string RankingListName {
		get {
			return rankingListName;
		}
		set {
			rankingListName = value;
		}
	}

	public List<RankingInfo> RankingInfoList {
		get {
			return rankingInfoList;
		}
		set {
			rankingInfoList = value;
		}
	}
	
	public int MyRanking {
		get {
			return myRanking;
		}
		set {
			myRanking = value;
		}
	}
}
