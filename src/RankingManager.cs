/*
 * Keeps per-list rankings in SecurityPrefs, as a JSON array under the list name, and on a server
 * reached through MWWW. Local reads parse that array and sort it by descending score. Local writes
 * append until a maximum is reached, then replace the lowest entry only when it is beaten. Server
 * calls store the request and add the caller's callback to an event. Success and error both route
 * to RaiseResponse, which fills a RankingResponse and fires and clears the pending event. request
 * is one field, so RaiseResponse reads whichever request was stored last.
 */
using UnityEngine;
using net.zalritra.util;
using System.Collections.Generic;
using System.Text;
using LitJson; 
using System;


public class RankingManager {
	
	public delegate void OnRankingList (RankingResponse response);

	public delegate void OnSubmitRanking (RankingResponse response);
	
	/// <summary>
	/// Read in RaiseResponse to name the list and to record a submitted score.
	/// </summary>
	private RankingRequest request; 

	public RankingManager()
	{
	}
	
	/// <summary>
	/// When both events are pending, RaiseResponse fires this one and leaves onSubmit for a later
	/// response.
	/// </summary>
	private event OnRankingList onRankinglist; 
	
	private event OnSubmitRanking onSubmit; 
	
	
	/// <summary>
	/// When nothing is stored, ParseToLitJson yields an empty JsonData, so the response's list is
	/// empty, not null.
	/// </summary>
	public RankingResponse GetLocalRankingList(RankingRequest request)
	{
		RankingResponse response = new RankingResponse(); 
		response.RankingListName = request.RankingListName; 
		string json = SecurityPrefs.GetString(request.RankingListName, string.Empty); 
		JsonData head = ParseToLitJson(json); 
		List<RankingInfo> rankingList =  SortRankingList(ParseToRankingList(head)); 
		response.RankingInfoList = rankingList; 
		return response;
	}
	
	public void GetServerRankingList(RankingRequest request, OnRankingList onRankingList)
	{
		this.request = request; 
		this.onRankinglist += onRankingList; 
		// The file name is built from the package and list name; with package app and list level1
		// the query is ranking/app_level1_top.json.
		string urlquery = "ranking/" + MWWW.APPPACKAGE + "_" + request.RankingListName + "_top.json";
		MWWW.Request(MWWW.SERVERADDR + urlquery, null)
		.RegisterOnResultByte(OnResultByte)
		.RegisterOnError(OnError)
		.Begin(); 
	}
	
	
	public void GetServerMyRanking(RankingRequest request, OnRankingList onRankingList)
	{
		this.request = request; 
		this.onRankinglist += onRankingList; 
		// This reply is plain text, and RaiseResponse reads the player's rank from it rather than
		// entries.
		string urlquery = "ranking/" + MWWW.APPPACKAGE + "_" + request.RankingListName + "_ranking.txt"; 
		MWWW.Request(MWWW.SERVERADDR + urlquery, null)
		.RegisterOnResultByte(OnResultByte)
		.RegisterOnError(OnError)
		.Begin(); 
	}
	
	
	public void SubmitLocalTopToServer(RankingRequest request, OnSubmitRanking onSubmit)
	{
		this.request = request; 
		
		// The list comes back sorted highest first and never null, so index 0 is the best local
		// score. With no entries, the callback gets Success false and no request is sent.
		List<RankingInfo> rankingList = GetLocalRankingList(request).RankingInfoList; 
		Logger.D(this, rankingList.Count); 
		if(rankingList != null && rankingList.Count > 0)
		{ 
			request.RankingInfo = new RankingInfo(); 
			request.RankingInfo = rankingList[0]; 
			SubmitRankingInfoToServer(request, onSubmit); 
		}else{
			RankingResponse res = new RankingResponse(); 
			res.Success = false; 
			res.RankingListName = request.RankingListName; 
			if(onSubmit != null)
			{
				onSubmit(res); 
			}
		}
	}
	
	public void SubmitRankingInfoToServer(RankingRequest request, OnSubmitRanking onSubmit)
	{
		// Same key format RaiseResponse uses to store the last score the server accepted.
		string key = request.RankingListName + "_last_submit_server"; 
		int _lastSubmitScore = SecurityPrefs.GetInt(key, -1); 
		// -1 means nothing sent yet, so any score of 0 or more goes out. An equal or lower score
		// reports success without a request; with last 120 and new 100 it returns at once.
		if(_lastSubmitScore >= request.RankingInfo.Score)
		{
			if(onSubmit != null)
			{
				RankingResponse rresponse = new RankingResponse(); 
				rresponse.RankingListName = request.RankingListName; 
				rresponse.Success = true;
				onSubmit(rresponse);
			}
			Logger.D(this, request.RankingListName + ",no submit. lastSubmitScore:" + _lastSubmitScore);
			return;
		}
		
		this.request = request; 
		// Added only when a request is really sent, so the early return above leaves no callback
		// pending.
		this.onSubmit += onSubmit;  
		
		StringBuilder sBuilder = new StringBuilder(); 
		sBuilder.Append("rankingListName=" + request.RankingListName); 
		// An empty role name is sent as Me; any other name is URL-escaped.
		if(Player.Instance.rankingRoleName_ == string.Empty)
		{
			sBuilder.Append("&userName=Me"); 
		}else
		{
			
			sBuilder.Append("&userName=" + Uri.EscapeDataString(Player.Instance.rankingRoleName_)); 
		}
		sBuilder.Append("&score=" + request.RankingInfo.Score); 
		sBuilder.Append("&recordtime=" + request.RankingInfo.Recordtime); 
		sBuilder.Append("&uid=" + Uri.EscapeDataString(request.RankingInfo.Uid)); 
		// Appending string.Empty turns a null Desc into an empty string, which EscapeDataString
		// accepts.
		sBuilder.Append("&desc=" + Uri.EscapeDataString(request.RankingInfo.Desc + string.Empty)); 
		
		Logger.D(this,sBuilder.ToString()); 
		byte[] post = Encoding.UTF8.GetBytes(sBuilder.ToString()); 
		// Ticks in the query make each submission URL differ.
		MWWW.Request(MWWW.SERVERADDR + "u3d/rankinglist!add.jsp?r=" + DateTime.Now.Ticks, post)
		.RegisterOnResultByte(OnResultByte)
		.RegisterOnError(OnError)
		.Begin(); 
	}
	
	public void SubmitRankingInfoToLocal(RankingRequest request, int maximum)
	{
		RankingInfo rinfo = request.RankingInfo; 
		
		string json = SecurityPrefs.GetString(request.RankingListName, string.Empty); 
		JsonData head = ParseToLitJson(json); 
		Logger.D(this,head.ToJson()); 
		// When full, the list is sorted and its last, lowest entry is replaced only by a higher
		// score. The array is written back without sorting again, so readers must sort it: with
		// maximum 3, stored 50,40,30 and a new 45 becomes 50,40,45.
		if(head.IsArray && head.Count >= maximum)
		{
			List<RankingInfo> ranklist = ParseToRankingList(head); 
			SortRankingList(ranklist); 
			if(ranklist[ranklist.Count - 1].Score < rinfo.Score)
			{
				ranklist[ranklist.Count - 1] = rinfo; 
				head.Clear();
				for(int i = 0; i < ranklist.Count; i ++)
				{
					head.Add(ParseToJsonData(ranklist[i])); 
				}
				
				SecurityPrefs.SetString(request.RankingListName, head.ToJson());
				SecurityPrefs.Save();
			}
		}else
		{
			// Below the cap the entry is appended, with no sort or duplicate check. LitJson's Add
			// turns an empty JsonData into an array.
			head.Add(ParseToJsonData(rinfo)); 
			Logger.D(this,head.ToJson()); 
			SecurityPrefs.SetString(request.RankingListName, head.ToJson()); 
			SecurityPrefs.Save(); 
		}
	}
	
	

	
	/// <summary>
	/// Reading UserName, Uid and Recordtime through their getters fills their defaults, so every
	/// stored entry carries them.
	/// </summary>
	private JsonData ParseToJsonData(RankingInfo info)
	{	
		JsonData data = new JsonData(); 
		data["userName"] = info.UserName; 
		data["score"] = info.Score; 
		data["recordtime"] = info.Recordtime; 
		data["uid"] = info.Uid; 
		data["desc"] = info.Desc + string.Empty; 
		
		return data; 
	}
	
	
	/// <summary>
	/// uid must not be null, and score and recordtime must parse as numbers, or the exception
	/// reaches the caller. A null userName or desc becomes an empty string through the
	/// concatenation.
	/// </summary>
	private RankingInfo ParseToRankingInfo(JsonData jsonData)
	{
		Logger.D(this,jsonData.ToJson()); 
		return new RankingInfo(){
			UserName = jsonData["userName"] + string.Empty, 
			Score = int.Parse(jsonData["score"].ToString()),
			Recordtime = long.Parse(jsonData["recordtime"].ToString()), 
			Uid = jsonData["uid"].ToString(), 
			Desc = jsonData["desc"] + string.Empty
		}; 
	}
	
	
	/// <summary>
	/// r is 1 for a server reply and -1 for an error.
	/// </summary>
	private void RaiseResponse(int r, byte[] result)
	{
		RankingResponse response = new RankingResponse(); 
		if(request != null)
		{
			response.RankingListName = request.RankingListName; 
		}
		
		if(r == 1)
		{ 
			response.Success = true; 
			// When the request carries an entry, as submissions do, its score becomes the last one
			// sent, and later submits of that score or lower are skipped.
			if(request.RankingInfo != null)
			{
				string key = request.RankingListName + "_last_submit_server"; 
				SecurityPrefs.SetInt(key, request.RankingInfo.Score);
			}
			
			if(result != null && result.Length > 0)
			{
			try{
				string jsonRanking = Encoding.UTF8.GetString(result); 
				Logger.D(this,jsonRanking); 	
				// A reply containing [{ is read as a JSON entry list; a reply with no { at all is
				// read as the plain-text rank file.
				if(jsonRanking.IndexOf("[{") >= 0)
				{
					response.RankingInfoList = ParseToRankingList(ParseToLitJson(jsonRanking)); 
				}else if(jsonRanking.IndexOf("{") == -1)
				{
					// Reads the text between the last @ before the device identifier and the one
					// character just before it. For x@12 ABC with identifier ABC, the id is at 5,
					// the @ at 1, and Substring(2, 2) gives 12. An id at index 0 or absent leaves
					// MyRanking 0.
					int deviceUidIdx = jsonRanking.IndexOf(SystemInfo.deviceUniqueIdentifier); 
					if(deviceUidIdx > 0)
					{
						jsonRanking = jsonRanking.Substring(0, deviceUidIdx); 
						int endOfIdx = jsonRanking.LastIndexOf("@"); 
						string rankingStr = jsonRanking.Substring(endOfIdx + 1, deviceUidIdx - endOfIdx -2).Trim(); 
						response.MyRanking = int.Parse(rankingStr); 
					}
				}
			}catch(Exception e)
			{
				// The last-submit score stored above stays even when parsing fails here.
				Logger.E(this,e); 
				response.Success = false; 
			}
			}
		}else{
			response.Success = false; 		
		}
		
		
		// Each handler answers one request and is released before it runs.
		if(onRankinglist != null)
		{
			OnRankingList handler = onRankinglist; 
			onRankinglist = null; 
			handler(response); 
		}else if(onSubmit != null)
		{
			OnSubmitRanking handler = onSubmit; 
			onSubmit = null; 
			handler(response); 
		}
		
	}
	
	/// <summary>
	/// Both network outcomes go through RaiseResponse, with -1 here and 1 for a reply.
	/// </summary>
	private void OnError(string error,string www)
	{	
		RaiseResponse(-1, null);
	}
	
	private void OnResultByte(byte[] result, string www)
	{
		RaiseResponse(1, result); 
	}
	
	/// <summary>
	/// Never returns null: null, non-array or empty input gives an empty list.
	/// </summary>
	public List<RankingInfo> ParseToRankingList(JsonData jsonData)
	{
		List<RankingInfo> ret = null; 
		if(jsonData != null && jsonData.IsArray && jsonData.Count > 0)
		{
			ret = new List<RankingInfo>(jsonData.Count); 
			for(int i = 0; i < jsonData.Count; i ++)
			{
				ret.Add(ParseToRankingInfo(jsonData[i])); 
			}
		}else
		{
			ret = new List<RankingInfo>(); 
		}
		return ret; 
	}
	
	/// <summary>
	/// Bubble sort in place by descending score that returns the same list; only strictly lower
	/// scores swap, so ties keep their order. 10,30,20 becomes 30,20,10.
	/// </summary>
	public List<RankingInfo> SortRankingList(List<RankingInfo> rankingList)
	{
		int end = rankingList.Count - 1; 
		for (int i = 0; i < end; i ++)
		{
			for (int j = 0; j < end - i; j ++)
			{
				if(rankingList[j].Score < rankingList[j+1].Score)
				{
					RankingInfo tmpInfo = rankingList[j]; 
					rankingList[j] = rankingList[j + 1]; 
					rankingList[j + 1] = tmpInfo; 
				}
			}
		}
		return rankingList;  
	}
	 
	
	/// <summary>
	/// If the parsed value is not an array, its result member is used, so a bare array and a result
	/// wrapper both work. An empty string gives a fresh JsonData with no type yet.
	/// </summary>
	public JsonData ParseToLitJson(string json)
	{
		JsonData ret = null; 
		if(json != string.Empty)
		{
			ret = MyJson.ToObject(json);
			if(!ret.IsArray)
			{
				ret = ret["result"];
			}
		}else{
			ret = new JsonData(); 
		}
		return ret; 
	}
}
