/*
 * Names the ranking list a call targets and, for submissions, carries the entry to send;
 * RankingManager reads both.
 */
using UnityEngine;

public class RankingRequest
{
	
	public RankingRequest(string rankingListName)
	{
		this.rankingListName = rankingListName; 
	}
	
	private string rankingListName; 
	
	private RankingInfo rankingInfo; 
	

	public RankingInfo RankingInfo {
		get {
			return rankingInfo;
		}
		set {
			rankingInfo = value;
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
	

}
