/*
 * Runs an eight-slot money tree feature: fruit ids are placed in slots, BeginCulture sends their
 * configured good ids to the server, and OnGrowResult stores the grow ids and the ripening window.
 * The state then moves from Idle to Culture, GrownUp and Stole, either through the per-frame
 * countdowns in Update or through a resync against a supplied clock in UpdateTime. RequestGather
 * sends the stored grow ids for harvest, with or without acceleration. OnCropResult_Work then
 * either clears everything on a theft result or passes the goods and their multiples to the
 * panel's gather animation. Every state change goes through SwitchToState, which triggers a save
 * through the fruitState_ change handler and then refreshes the tree panel.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class MoneyTree 
{
	/// <summary>
	/// The values that fruitState_ can hold; Idle means no growth is in progress, and UpdateTime
	/// does nothing while the tree is Idle.
	/// </summary>
	public const int State_Idle = 1;
	public const int State_Culture = 2;
	public const int State_GrownUp = 3;
	public const int State_Stole = 4;
	
	/// <summary>
	/// Eight slots whose entries are created only when needed; a slot counts as empty when it is
	/// null or its moneyTreeId_ is 0.
	/// </summary>
	private MoneyTreeFruit[] slotArray_ = new MoneyTreeFruit[8];
	
	/// <summary>
	/// The constructor subscribes On_FruitState_Change to this property, so state changes cause a
	/// player save.
	/// </summary>
	public PropertyCrypt<int> fruitState_ = new PropertyCrypt<int>(State_Idle);
	/// <summary>
	/// Grow ids that the server reported with state 1 in the last begin response; RequestGather
	/// sends exactly these ids.
	/// </summary>
	public List<string> cultureFruitIdList_ = new List<string>();
	
	/// <summary>
	/// Read from the first result entry of a successful begin response.
	/// </summary>
	public int accMoney_;
	
	/// <summary>
	/// resultStartTime_ is when the fruit ripens and resultEndTime_ is when the picking window
	/// closes, both taken from the server.
	/// </summary>
	public DateTime resultStartTime_;
	public DateTime resultEndTime_;
	
	/// <summary>
	/// Countdowns in seconds, decremented by Update and recomputed by UpdateTime and OnGrowResult.
	/// </summary>
	public float leftTimeToGrown_;
	public float leftTimeToStole_;
	
	/// <summary>
	/// Set while a begin request is pending and cleared by both its success and error callbacks.
	/// </summary>
	public bool isRequestingGather_;
	
	public MoneyTree()
	{
		fruitState_.OnValueChange += new PropertyCrypt<int>.ValueChangeDelegate(On_FruitState_Change);
	}
	
	/// <summary>
	/// 同步时间
	/// </summary>
	/// <param name='currentTime'>
	/// Current time.
	/// </param>
	public void UpdateTime( DateTime currentTime )
	{
		if( fruitState_.Value == State_Idle )return;
		
		LConsole.LogWarning(" ######## 同步摇钱树状态" );
		LConsole.Log("currentTime : " + currentTime.ToString() );
		LConsole.Log("resultEndTime_ : " + resultEndTime_.ToString() );
		LConsole.Log("resultStartTime_ : " + resultStartTime_.ToString() );
		
		// Example: with start 12:00, end 14:00 and current 13:30, the second branch sets
		// leftTimeToStole_ to 1800 seconds and switches to GrownUp.
		if( currentTime > resultEndTime_ )
		{//被偷摘了
			SwitchToState( State_Stole );	
		}
		else if( currentTime > resultStartTime_ )
		{//成熟勿进，快快来采摘
			// The steal countdown is what is left of the window at the supplied time.
			leftTimeToStole_ = (float)(resultEndTime_ - currentTime).TotalSeconds;
			SwitchToState( State_GrownUp );
		}
		else
		{
			//培养中
			TimeSpan span = resultStartTime_ - currentTime;
			leftTimeToGrown_ = (float)span.TotalSeconds;
			SwitchToState( State_Culture );
		}
		
	}
	
	/// <summary>
	/// 默认调用 
	/// </summary>
	public void Update()
	{
		// Update must be called once per frame, because both countdowns subtract Time.deltaTime.
		if( fruitState_.Value == State_Culture )
		{
			leftTimeToGrown_ -= Time.deltaTime;
			
			if( leftTimeToGrown_ < 0 )
			{
				leftTimeToGrown_ = 0;
				
				// When the growth countdown runs out here, the steal countdown starts at the full
				// window length (end minus start). UpdateTime instead measures the remainder from
				// the supplied current time.
				TimeSpan span = resultEndTime_ - resultStartTime_;
				leftTimeToStole_ = (float)span.TotalSeconds;
				
				//到点成熟了,可以采摘
				SwitchToState( State_GrownUp );
			}
		}
		
		// This is a plain if and not an else-if, so in the frame the tree ripens it also starts
		// counting down the steal time.
		if( fruitState_.Value == State_GrownUp )
		{
			leftTimeToStole_ -= Time.deltaTime;
			
			if( leftTimeToStole_ < 0 )
			{
				leftTimeToStole_ = 0;
				
				SwitchToState( State_Stole );
			}
		}
		
	}
	
	/// <summary>
	/// Example: 3725.5 seconds gives hour 1 with 125.5 left, then min 2 with 5.5 left, then sec 5,
	/// which formats as "01:02:05".
	/// </summary>
	public static string GetTimeStrFromSecond( float timeInSec )
	{
		int hour = Mathf.FloorToInt( timeInSec / 3600 );
		timeInSec -= hour * 60 * 60;
		
		int min =Mathf.FloorToInt( timeInSec / 60 );
		timeInSec -= min * 60;	
		
		int sec = Mathf.FloorToInt( Mathf.Abs( timeInSec )  );
		
		return hour.ToString( "D2" ) + ":" + min.ToString( "D2" ) + ":" + sec.ToString( "D2" );
	}
	
	private void On_FruitState_Change( PropertyCrypt<int> sender, int oldValue, int newValue )
	{
		// Saves through the player on each state change reported by fruitState_.
		Player.Instance.SafeBatchSave();
	}
	
	public bool IsSlotEmpty()
	{
		for( int i=0; i< slotArray_.Length; ++i )
		{
			if( slotArray_[i] != null && slotArray_[i].moneyTreeId_ != 0 )return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Returns false at the first slot that is null or holds id 0, so the slots count as full only
	/// when all eight hold a nonzero id.
	/// </summary>
	public bool IsSlotFull()
	{
		for( int i=0; i< slotArray_.Length; ++i )
		{
			if( slotArray_[i] == null ) return false;
			else if( slotArray_[i].moneyTreeId_ == 0 )return false;
		}
		
		return true;
	}
	
	public MoneyTreeFruit GetFruitFromSlot( int idx )
	{
		return slotArray_[ idx ];
	}
	
	/// <summary>
	/// Out-of-range indexes are logged and ignored, and a missing slot object is created before the
	/// id is set.
	/// </summary>
	public void SetFruitIdFromSlot( int idx, int moneyTreeId )
	{
		if( idx >= slotArray_.Length || idx < 0 )
		{
			LConsole.LogError("摇钱树，果实槽数组越界 ： " + idx );
			return;
		}
		
		if( slotArray_[idx] == null )
		{
			MoneyTreeFruit fruit = new MoneyTreeFruit();
			slotArray_[idx] = fruit;
		}
		
		slotArray_[idx].moneyTreeId_ = moneyTreeId;
	}
	
	public int GetSlotLength()
	{
		return slotArray_.Length;
	}
	
	/// <summary>
	/// Unlike SetFruitIdFromSlot, this method neither checks bounds nor creates the slot object.
	/// The index must name an existing slot, such as one returned by GetRandomSlot, which creates
	/// the object.
	/// </summary>
	public void InsertToSlot( int moneyTreeId, int insertIdx )
	{
		if( IsSlotFull() )
		{
			LConsole.LogError("已经有8个果实了，不能再增加果实了！" );
			return;
		}
		
		slotArray_[insertIdx].moneyTreeId_ = moneyTreeId;
	}
	
	/// <summary>
	/// Expects the slot object to exist; it resets the id to 0, the times_ count to 1 and hides the
	/// count in the UI.
	/// </summary>
	public void ClearFruitAtIndex( int idx )
	{
		if( idx >= 0 && idx < slotArray_.Length )
		{
			MoneyTreeFruit fruit = GetFruitFromSlot( idx );
			fruit.moneyTreeId_ = 0;
			fruit.times_ = 1;
			fruit.showTimesInUI_ = false;
		}
	}
	
	/// <summary>
	/// Returns -1 when the slots are full; otherwise it picks uniformly among empty slots and makes
	/// sure the chosen slot has an object.
	/// </summary>
	public int GetRandomSlot()
	{
		if( IsSlotFull() )
		{
			LConsole.LogError("已经有8个果实了，不能再增加果实了！" );
			return -1;
		}
			
		int result = 0;
		List<int> emptySlotIdxList = new List<int>();
		for( int i=0; i< slotArray_.Length; ++i )
		{
			if( slotArray_[i] == null ||  slotArray_[i].moneyTreeId_ == 0 )
			{
				emptySlotIdxList.Add( i );
			}
		}
		
		// With one empty slot, both branches give the same index; this branch only logs it
		// differently.
		if( emptySlotIdxList.Count == 1 )
		{
			result = emptySlotIdxList[0] ;
			
			LConsole.Log("最后一个空位，随机 ： " + result );
		}
		else
		{
			int randomIndex = UnityEngine.Random.Range( 0, emptySlotIdxList.Count  );
			result = emptySlotIdxList[ randomIndex ];
			
			LConsole.Log("随机位置 ： " + result );
		}
		
		if( slotArray_[ result ] == null )
		{
			MoneyTreeFruit fruit = new MoneyTreeFruit();
			slotArray_[ result] = fruit;
		}
		
		LConsole.Log("随机位置， slot ： " + result  );
		return result;
		
	}
	
	/// <summary>
	/// Collects the good id for each filled slot whose fruit id is in MoneyTreeConfig.dict_;
	/// unknown ids are logged and skipped.
	/// </summary>
	public void BeginCulture()
	{
		List<string> goodIdList = new List<string>();
		
		for( int i = 0; i < slotArray_.Length ; i++ )
		{
			if( slotArray_[i] != null && slotArray_[i].moneyTreeId_ != 0  )
			{
				if( MoneyTreeConfig.dict_.ContainsKey( slotArray_[i].moneyTreeId_ ) )
				{
					MoneyTreeConfig moneyTreeConfig = MoneyTreeConfig.dict_[ slotArray_[i].moneyTreeId_ ];
					goodIdList.Add( moneyTreeConfig.goodId_.Value );
				}
				else
				{
					LConsole.Log("果实id不存在 ： " + slotArray_[i].moneyTreeId_ );
				}
			}
		}
		
		// Sends no request when no slot resolved to a configured good.
		if( goodIdList.Count <= 0 )return;
		
		string paramStr = string.Empty;
		// Example: goods "a" and "b" produce "gids=a&gids=b", with no trailing ampersand.
		for( int j = 0; j < goodIdList.Count ; j++ )
		{
			paramStr += "gids=" +  goodIdList[ j ]; 
			if( j != goodIdList.Count -1 )
			{
				paramStr += "&";
			}
		}
		
		LConsole.Log("培养的参数 ： " + paramStr );
		
		byte[] byteData = System.Text.Encoding.UTF8.GetBytes( paramStr );
		isRequestingGather_ = true;
		MWWW.Request( MWWW.SERVERADDR + "u3d/pay/grow!begin.jsp" , byteData )
			.RegisterOnResultByte( new MWWW.WWWResultByte( OnGrowResult ) )
			.RegisterOnError( new MWWW.WWWError( OnGrowResultError ) )
			.Begin();
	}
	
	private void OnGrowResult( byte[] data, string www )
	{
		isRequestingGather_ = false;
		
		string strData = System.Text.Encoding.UTF8.GetString( data );
		JsonData jsonData = JsonMapper.ToObject( strData );
		// The list is cleared before success is checked, so a failed response leaves no grow ids
		// to gather.
		cultureFruitIdList_.Clear();
		
		bool success = (bool)jsonData[ "success" ];
		if ( success )
		{	
			JsonData resultData = jsonData[ "result" ];
			if( resultData.Count > 0 )
			{
				
				// Times and accMoney_ come only from the first entry. The growth countdown is
				// measured from the server's createDate rather than from the local clock.
				JsonData nodeResult = resultData[0];
			
				accMoney_ = (int) nodeResult[ "accMoney" ];
				
				DateTime createDate = System.Convert.ToDateTime( nodeResult[ "createDate" ].ToString() ); 
				resultStartTime_ = System.Convert.ToDateTime( nodeResult[ "resultStartTime" ].ToString() ); 
				resultEndTime_ = System.Convert.ToDateTime( nodeResult[ "resultEndTime" ].ToString() ); 
				
				TimeSpan span = resultStartTime_ - createDate;
				leftTimeToGrown_ = (float)span.TotalSeconds;
				
				LConsole.Log("createDate : " + createDate.ToString() );
				LConsole.Log("resultStartTime_ : " + resultStartTime_.ToString() );
				LConsole.Log("resultEndTime_ : " + resultEndTime_.ToString() );
				LConsole.Log("span : " + span.ToString() );
			}
			
			for( int i=0; i< resultData.Count; ++i )
			{
				string resultIdStr = resultData[ i ][ "id" ].ToString();
				if( (int)resultData[ i ][ "state" ] == 1 )//1为培养中
				{
					cultureFruitIdList_.Add( resultIdStr );
					LConsole.Log("OnGrowResult - 培养成功 ： " + resultIdStr );
				}
				else
				{
					LConsole.Log("OnGrowResult - 培养失败 ： " + resultIdStr );
					continue;
				}
			}
			
			// Switches to Culture on any successful response, even when no entry had state 1.
			SwitchToState( MoneyTree.State_Culture );
		}
		else
		{
			LConsole.LogError ("OnGrowResult - 摇钱树培养服务器操作失败");
			
			UI_InfoDialogPanel panel = UIManager.Instance.infoDialogPanel;
			panel.textLabel.localizeText = "info_money_tree_peiyang_error";
			panel.Show();
		}
	}
	
	private void OnGrowResultError( string error, string www )
	{
		isRequestingGather_ = false;
		
		LConsole.LogError ("OnGrowResult - 摇钱树培养服务器操作失败");
		
		UI_InfoDialogPanel panel = UIManager.Instance.infoDialogPanel;
		panel.textLabel.localizeText = "info_money_tree_peiyang_error";
		panel.Show();
	}
	
	public void SwitchToState( int nextState )
	{
		// The value is set first so the save handler runs before the panel refreshes.
		fruitState_.Value = nextState;
		UIManager.Instance.MoneyTreePanel.RefreshUI();
	}
	
	public void GatherFruit()
	{
		RequestGather( false );
	}
	
	/// <summary>
	/// Example: grow ids 10 and 11 with acc true produce "growIds=10&amp;growIds=11&amp;acc=true".
	/// </summary>
	public void RequestGather( bool acc )
	{
		if( cultureFruitIdList_.Count <= 0 ) 
		{
			LConsole.LogError("没有培养的id" );
			return;
		}
		
		string paramStr = string.Empty;
		for( int i = 0; i < cultureFruitIdList_.Count ; i++ )
		{
			paramStr += "growIds=" + cultureFruitIdList_[ i ]; 
			if( i != cultureFruitIdList_.Count -1 )
			{
				paramStr += "&";
			}
		}
		
		if( acc )//催熟
		{
			paramStr += "&acc=true";
		}
		else
		{
			paramStr += "&acc=false";	
		}
		
		byte[] byteData = System.Text.Encoding.UTF8.GetBytes( paramStr );
		// Both branches call the same endpoint and differ only in the callbacks, which show
		// different error text keys.
		if( acc )
		{
			MWWW.Request(MWWW.SERVERADDR + "u3d/pay/grow!crop.jsp", byteData)
				.RegisterOnResultByte( new MWWW.WWWResultByte( OnCropResult_Acc ) )
				.RegisterOnError( new MWWW.WWWError( OnCropResult_Acc_OnGrowResultError ) )
				.Begin();
		}
		else
		{
			MWWW.Request(MWWW.SERVERADDR + "u3d/pay/grow!crop.jsp", byteData)
				.RegisterOnResultByte( new MWWW.WWWResultByte( OnCropResult_NoAcc ) )
				.RegisterOnError( new MWWW.WWWError( OnCropResult_NoAcc_OnGrowResultError ) )
				.Begin();
		}
	}
	
	private void OnCropResult_Acc( byte[] data, string www )
	{
		// The response buffer is passed through Http.encryptbyte, keyed on the device identifier,
		// before the same buffer is read as UTF-8 JSON.
		Http.encryptbyte( data, SystemInfo.deviceUniqueIdentifier, data.Length );
		string strData = System.Text.Encoding.UTF8.GetString( data );
			
		LConsole.Log("OnCropResult : " + strData );
			
		JsonData jsonData = JsonMapper.ToObject( strData );
		OnCropResult_Work( jsonData );
		
		// OnCropResult_Work runs first, and the error dialog is shown afterwards only when success
		// is false.
		if( !(bool)jsonData[ "success" ] )
		{
			UI_InfoDialogPanel panel = UIManager.Instance.infoDialogPanel;
			panel.textLabel.localizeText = "info_money_tree_cuishu_error"; 
			panel.Show();
		}
	}
	
	private void OnCropResult_Acc_OnGrowResultError( string error, string www )
	{
		UI_InfoDialogPanel panel = UIManager.Instance.infoDialogPanel;
		panel.textLabel.localizeText = "info_money_tree_cuishu_error";
		panel.Show();
	}
	
	private void OnCropResult_NoAcc( byte[] data, string www )
	{
		Http.encryptbyte( data, SystemInfo.deviceUniqueIdentifier, data.Length );
		string strData = System.Text.Encoding.UTF8.GetString( data );
		
		LConsole.Log("OnCropResult : " + strData );
		
		JsonData jsonData = JsonMapper.ToObject( strData );
		OnCropResult_Work( jsonData );
	   
		if( !(bool)jsonData[ "success" ] )
		{
			UI_InfoDialogPanel panel = UIManager.Instance.infoDialogPanel;
			panel.textLabel.localizeText = "info_money_tree_shouhuo_error"; 
			panel.Show();
		}
	}
	
	private void OnCropResult_NoAcc_OnGrowResultError( string error, string www )
	{
		UI_InfoDialogPanel panel = UIManager.Instance.infoDialogPanel;
		panel.textLabel.localizeText = "info_money_tree_shouhuo_error";
		panel.Show();
	}
	
	/// <summary>
	/// The first pass stops at any entry with state -2. A single such entry clears all slots,
	/// returns the tree to Idle and skips the gather animation. The second pass collects finished
	/// entries.
	/// </summary>
	private void OnCropResult_Work( JsonData jsonData )
	{
		bool success = (bool)jsonData[ "success" ];
		if( success )
		{
			JsonData resultData = jsonData[ "result" ];
			if( resultData.Count > 0 )
			{
				for( int i=0; i< resultData.Count; ++i )
				{
					JsonData result_i = resultData[i];
				   
					if( (int)result_i[ "state" ] == -2 )//被别人偷了
					{
						UIManager.Instance.MoneyTreePanel.ShowHasStole();
						ClearSlot();
						SwitchToState( State_Idle );
					   
						return;
					}
					
				}
			}
			
			List<string> goodIdList = new List<string>();
			List<float> randomMultipleList = new List<float>();
			for( int i=0; i< resultData.Count; ++i )
			{
				JsonData result_i = resultData[i];
				// For each finished entry, gid and resultMultiple are parsed and added to two
				// lists, so goods and multiples stay aligned by index.
				if( (int)result_i[ "state" ] == 1 )//1为完成培养
				{
					LConsole.Log("resultAtIndex : " + result_i.ToJson() );
					
					goodIdList.Add( result_i[ "gid" ].ToString() );
					
					string multipleStr = result_i[ "resultMultiple" ].ToString();
					float multiple = float.Parse( multipleStr );
					randomMultipleList.Add( multiple );
				}
			}
			
			if( goodIdList.Count < 0 ) return;
			
			UIManager.Instance.MoneyTreePanel.PlayGatherAnim( goodIdList, randomMultipleList );
		}
		else
		{
			LConsole.LogError( "摇钱树收获失败" );
		}
	}
	
	public void ClearSlot()
	{
		// Array.Clear sets every slot to null, so later calls recreate slot objects on demand.
		Array.Clear( slotArray_, 0, slotArray_.Length );
		Player.Instance.SafeBatchSave();
	}
}
