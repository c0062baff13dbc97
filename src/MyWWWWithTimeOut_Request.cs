/*
 * Adds a timeout to an MWWW request. Each instance adds itself to a static managed list when
 * constructed. UpdateManageList must be called every frame to advance each request's timer. The
 * first of result, error or timeout stops the request, and results arriving after a timeout are
 * dropped. Finished requests are queued and removed from the managed list at the start and end of
 * the next UpdateManageList, so the list is not changed mid-iteration.
 */
using System.Collections.Generic;
using UnityEngine;

public class MyWWWWithTimeOut_Request 
{
	public delegate void OnResultByteDelegate( byte[] bytes, string www );
	public OnResultByteDelegate onResultByte_;
	
	public delegate void OnErrorDelegate( string error, string www );
	public OnErrorDelegate onError_;
	
	public delegate void OnTimeOutDelegate();
	public OnTimeOutDelegate onTimeOut_;
	
	private bool isTimeOut_;
	private float timeOut_;
	private string url_ = string.Empty;
	/// <summary>
	/// Starts true and is cleared by a result, an error or a timeout, after which Update stops
	/// counting.
	/// </summary>
	private bool isRunning_ = true;
	
	private static List< MyWWWWithTimeOut_Request > manageList_ = new List<MyWWWWithTimeOut_Request>();
	private static List< MyWWWWithTimeOut_Request > toDeleteList_ = new List<MyWWWWithTimeOut_Request>();
	
	private MyWWWWithTimeOut_Request()
	{		
		manageList_.Add( this );
	}
	
	/// <summary>
	/// timeOut is in seconds and is decremented by Time.deltaTime in each UpdateManageList pass.
	/// </summary>
	public static void Request (
		string url,
	 	MyWWWWithTimeOut_Request.OnResultByteDelegate onResultByteFunc,
		MyWWWWithTimeOut_Request.OnErrorDelegate onErrorFunc,
		MyWWWWithTimeOut_Request.OnTimeOutDelegate onTimeOutFunc,
		float timeOut)
	{
		MyWWWWithTimeOut_Request req = new MyWWWWithTimeOut_Request();
		req.url_ = url;
		req.onResultByte_ = onResultByteFunc;
		req.onError_ = onErrorFunc;
		req.onTimeOut_ = onTimeOutFunc;
		req.timeOut_ = timeOut;
		
		req.__Request__();
	}
	
	private void __Request__ ()
	{
		MWWW.Request (url_, null)
			.RegisterOnResultByte (new MWWW.WWWResultByte (OnResultByte))
			.RegisterOnError (new MWWW.WWWError (OnError))
				.Begin();
	}
	
	private void Detatch()
	{
		toDeleteList_.Add( this );
	}
	
	private void Update()
	{
		if( !isRunning_ )return;
		
		timeOut_ -= Time.deltaTime;
		
		if( timeOut_ <= 0 )
		{
			OnTimeOut();
			Detatch();
		}
	}
	
	private void OnTimeOut()
	{
		isTimeOut_ = true;
		isRunning_ = false;
		
		LConsole.LogWarning("超时 ： " + url_ );
		
		if ( onTimeOut_ != null) 
			onTimeOut_(); 
	}
	
	private void OnResultByte (byte[] bytes, string www)
	{
		// Once the timeout has fired, a late response is dropped without calling back and without
		// being queued again for removal.
		if( isTimeOut_ ) return;
		
		isRunning_ = false;
		
		if( onResultByte_ != null ) 
			onResultByte_( bytes, www );
		
		Detatch();
	}

	private void OnError (string error, string www)
	{
		if( isTimeOut_ ) return;
		
		isRunning_ = false;
		
		if( onError_ != null ) 
			onError_( error, www );
		
		Detatch();
	}
	
	private static void ClearFromToDeleteList()
	{
		foreach( MyWWWWithTimeOut_Request request in toDeleteList_ )
		{
			manageList_.Remove( request );
		}
		
		toDeleteList_.Clear();
	}
	
	public static void UpdateManageList()
	{
		ClearFromToDeleteList();
				
		// Iterates over a copy, because callbacks run inside Update can add or finish requests.
		foreach( MyWWWWithTimeOut_Request request in manageList_.ToArray() )
		{
			request.Update();
		}
		
		ClearFromToDeleteList();
	}
}
