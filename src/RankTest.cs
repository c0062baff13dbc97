/*
 * A MonoBehaviour that, on every frame, builds fresh RankingRequest and RankingManager objects and
 * calls each RankingManager operation in turn. It reads the local list, fetches the server list
 * into on_rank_call_back, submits locally, submits the local top to the server and then submits
 * one entry to the server.
 */
using UnityEngine;

public class RankTest : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
        RankingRequest localRankRequest = new RankingRequest(string.Empty);
        RankingManager rankingManager = new RankingManager();
        RankingResponse localRankResponse = rankingManager.GetLocalRankingList(localRankRequest);
        
        for (int i = 0; i < localRankResponse.RankingInfoList.Count; i++ )
        {
            RankingInfo rankingInfo = localRankResponse.RankingInfoList[i];
        }
        
        
        RankingRequest serverRankRequest = new RankingRequest(string.Empty);
        RankingManager serverListManager = new RankingManager();
        serverListManager.GetServerRankingList(serverRankRequest, new RankingManager.OnRankingList(on_rank_call_back));
        
        // The local submit and the top submit reuse the request built for the local list read.
        RankingManager localSubmitManager = new RankingManager();
        localSubmitManager.SubmitRankingInfoToLocal(localRankRequest, 2);

        RankingManager topSubmitManager = new RankingManager();
        topSubmitManager.SubmitLocalTopToServer(localRankRequest, null);
        
        // The request gets a new, default-constructed RankingInfo before it is sent to the server.
        serverRankRequest.RankingInfo = new RankingInfo();
       
        new RankingManager().SubmitRankingInfoToServer(serverRankRequest, null);

        
	}
    
    
    private void on_rank_call_back(RankingResponse response)
    {
        
    }
}
