/*
 * Holds one ranking entry. On first read, UserName, Uid and Recordtime fill themselves with a
 * fixed name, the device identifier and the current time in Java-style milliseconds, so an entry
 * built without them still serializes complete.
 */
using UnityEngine;
using System;

public class RankingInfo {
	private string id; 
	private string userName; 
	private string uid; 
	private int score; 
	private long recordtime; 
	private string desc;
	
	public RankingInfo()
	{
	}
	
	public string Id {
		get {
			return id;
		}
		set {
			id = value;
		}
	}
	
	public string UserName {
		get {
			if(userName == null)
			{
				userName = "ME"; 
			}
			return userName;
		}
		set {
			userName = value;
		}
	}
	
	public string Uid {
		get {
			if(uid == null)
			{
				uid = SystemInfo.deviceUniqueIdentifier; 
			}
			return uid;
		}
		set {
			uid = value;
		}
	}
	
	public int Score {
		get {
			return score;
		}
		set {
			score = value;
		}
	}
	
	public long Recordtime {
		get {
			// Zero counts as unset, so a stored time of 0 is replaced by the current time when
			// read.
			if(recordtime == 0)
			{
				recordtime = JavaDateUtils.ConverDateTimeToJavaMilliSecond(System.DateTime.Now);
			}
			return recordtime;
		}
		set {
			recordtime = value;
		}
	}
	
	public string Desc {
		get {
			return desc;
		}
		set {
			desc = value;
		}
	}
}
