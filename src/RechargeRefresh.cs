/*
 * Checks after a recharge whether the server's diamond count has moved away from the local one,
 * and keeps checking on a timed schedule if it has not. Sync asks IPay.GetMoney once. On a change
 * it shows the result dialog and copies the value; otherwise it starts the state machine when the
 * failure dialog hides. The machine is built once in the singleton's constructor. It checks three
 * times at 10 seconds, shows a dialog, then checks at 30, 40, 50, 60, 120 and 120 seconds before a
 * final dialog. Delayed checks pass the server value to the success state through the static
 * syncMoney_.
 */
using LitJson;
using LoveGirl;

public class RechargeRefresh
{
	public const int ErrorSyncMoney = -1;
	public const string EventStr_Failed = "EventStr_Failed";
	public const string EventStr_Failed_10S_3Times = "EventStr_Failed_10S_3Times";
	public const string EventStr_Success = "EventStr_Success";
	public const string EventStr_Failed_KeFu = "EventStr_Failed_KeFu";
	public const string EventStr_ContinueToSync = "EventStr_ContinueToSync";
			
    private static RechargeRefresh instance_ = new RechargeRefresh();
	/// <summary>
	/// Holds ErrorSyncMoney (-1) except in the gap between a successful delayed check and the
	/// success state that uses the value.
	/// </summary>
	public static int syncMoney_ = ErrorSyncMoney;
	
	private State firstState_;
	private StateMachine stateMachine_ = new StateMachine();
	
    private RechargeRefresh() 
	{
		InitStateMachine();
	}
	
	private void InitStateMachine()
	{
		// The state names are labels only; the events passed here and the transitions below set
		// the order. The third 10-second state and the last 120-second state are the only ones
		// that post the special failure events leading out of their chains.
		State state1 = new DelaySyncDiamondState(10.0f, "第1次10s请求", stateMachine_, EventStr_Success, EventStr_Failed);
		State state2 = new DelaySyncDiamondState(10.0f, "第2次10s请求", stateMachine_, EventStr_Success, EventStr_Failed);
		State state3 = new DelaySyncDiamondState(10.0f, "第3次10s请求", stateMachine_, EventStr_Success, EventStr_Failed_10S_3Times);
		
		firstState_ = state1;
		
		State state4 = new SyncFailedState_10S("3次10s请求都失败", stateMachine_);
		State state5 = new DelaySyncDiamondState(30.0f, "第一次30S", stateMachine_, EventStr_Success, EventStr_Failed);
		State state6 = new DelaySyncDiamondState(40.0f, "第一次40S", stateMachine_, EventStr_Success, EventStr_Failed);
		State state7 = new DelaySyncDiamondState(50.0f, "第一次50S", stateMachine_, EventStr_Success, EventStr_Failed);
		State state8 = new DelaySyncDiamondState(60.0f, "第一次60S", stateMachine_, EventStr_Success, EventStr_Failed);
		State state9 = new DelaySyncDiamondState(120.0f, "第一次120S", stateMachine_, EventStr_Success, EventStr_Failed);
		State state10 = new DelaySyncDiamondState(120.0f, "第一次120S", stateMachine_, EventStr_Success, EventStr_Failed_KeFu);
		
		State state11 = new SyncSuccessState("同步成功", stateMachine_);
		State state12 = new SyncFailedState_KeFu("所有的同步请求都失败了，请联系客服", stateMachine_);
		
		// Every delayed state moves to state11 on success, and failures step down the chain. The
		// first chain waits 10+10+10 = 30 seconds in all; the second waits 30+40+50+60+120+120 =
		// 420 seconds.
		stateMachine_.AddTransition(new Transition(state1, state2, EventStr_Failed));
		stateMachine_.AddTransition(new Transition(state2, state3, EventStr_Failed));
		stateMachine_.AddTransition(new Transition(state3, state4, EventStr_Failed_10S_3Times));
		
		stateMachine_.AddTransition(new Transition(state1, state11, EventStr_Success));
		stateMachine_.AddTransition(new Transition(state2, state11, EventStr_Success));
		stateMachine_.AddTransition(new Transition(state3, state11, EventStr_Success));
		
		stateMachine_.AddTransition(new Transition(state4, state5, EventStr_ContinueToSync));
		stateMachine_.AddTransition(new Transition(state5, state6, EventStr_Failed));
		stateMachine_.AddTransition(new Transition(state6, state7, EventStr_Failed));
		stateMachine_.AddTransition(new Transition(state7, state8, EventStr_Failed));
		stateMachine_.AddTransition(new Transition(state8, state9, EventStr_Failed));
		stateMachine_.AddTransition(new Transition(state9, state10, EventStr_Failed));
		stateMachine_.AddTransition(new Transition(state10, state12, EventStr_Failed_KeFu));
		
		stateMachine_.AddTransition(new Transition(state5, state11, EventStr_Success));
		stateMachine_.AddTransition(new Transition(state6, state11, EventStr_Success));
		stateMachine_.AddTransition(new Transition(state7, state11, EventStr_Success));
		stateMachine_.AddTransition(new Transition(state8, state11, EventStr_Success));
		stateMachine_.AddTransition(new Transition(state9, state11, EventStr_Success));
		stateMachine_.AddTransition(new Transition(state10, state11, EventStr_Success));
	}
	
    public static RechargeRefresh Instance
    {
        get
        {
            return instance_;
        }
    }
    		
    private class DelaySyncDiamondState : State
    {
        private Timer timer_;
		private float delayTime_ = 1.0f;
		
		private string successEventStr_ = string.Empty;
		private string failedEventStr_ = string.Empty;
		
		public DelaySyncDiamondState(float delayTime, string stateName, StateMachine machine, string successEvent, string failedEvent) : base(stateName, machine)
		{
			this.delayTime_ = delayTime;
			this.successEventStr_ = successEvent;
			this.failedEventStr_ = failedEvent;
		}
		
		public override void ForceClear()
		{
			base.ForceClear();
			if(timer_ != null)
				TimerManager.Instance.AddToDeleteList(timer_);
			
			timer_ = null;
		}
		
		protected override void OnEnter()
		{
			base.OnEnter();
			
			// The timer later calls OnTimeOut. If the state is cleared first, ForceClear queues
			// the timer for deletion.
			timer_ = TimerManager.Instance.Create(delayTime_, true, 1, true, OnTimeOut);
		}
		
		private void OnTimeOut(Timer timer)
		{
			// A timer can still fire after the machine has left this state. Such late calls are
			// logged and dropped so that they post no event.
			if(!IsActive)
			{
				LConsole.LogError("当前状态不是IsActive状态，发生OnTimeOut回调， State Name ："  + stateName_);
				return;
			}
			
			LConsole.Log("延时回调执行， state name ： " + stateName_ + ",  time out : " +  delayTime_);
			
			IPay.GetMoney(OnSyncMoneyResult);
		}
		
		private void OnSyncMoneyResult(int money)
		{
			LConsole.Log("RechargeRefresh， 服务器上的值 : " +  money + ",  本地的值 ： " + Player.Instance.diamondValue_.Value);
			
			if(IsSyncSuccess(money))
			{
				// Stored before the event is posted, because the success state's OnEnter reads it.
				RechargeRefresh.syncMoney_ = money;
				OnSyncSuccess();
			}
			else
			{
				RechargeRefresh.syncMoney_ = ErrorSyncMoney;
				OnSyncFailed();
			}
		}
		
		protected virtual void OnSyncSuccess()
		{
			PostEvent(successEventStr_);
		}
		
		protected virtual void OnSyncFailed()
		{
			PostEvent(failedEventStr_);
		}
    }
	
	private class SyncSuccessState : State
	{
		public SyncSuccessState(string stateName, StateMachine machine) : base(stateName, machine)
		{
			
		}
		
		protected override void OnEnter ()
		{
			UI_SyncDiamondResultDlg dlg = UIManager.Instance.syncDiamondResultDlg_;
			dlg.textLabel_.localizeText = "info_sync_diamond_success";
			dlg.Show();
			
			this.Finish();
			
			LConsole.Log("同步成功，设置钻石币的值 ： " + RechargeRefresh.syncMoney_);
			Player.Instance.diamondValue_.Value = RechargeRefresh.syncMoney_;
			
			// Reset after the write so that a later run cannot reuse this value.
			RechargeRefresh.syncMoney_ = RechargeRefresh.ErrorSyncMoney;
		}
	}
	
	private class SyncFailedState_10S : State
	{
		public SyncFailedState_10S(string stateName, StateMachine machine) : base(stateName, machine)
		{

		}
		
		protected override void OnEnter ()
		{
			UI_InfoDialogPanel dlg = UIManager.Instance.infoDialogPanel;
			dlg.textLabel.localizeText = "info_sync_diamond_failed_3time_10s";
			// Both buttons post ContinueToSync, so either choice moves on to the 30-second check.
			dlg.OnOkFunc = OnDlgOk;
			dlg.OnNoFunc = OnDlgNo;
			dlg.Show();
		}
		
		private bool OnDlgOk()
		{
			this.PostEvent(EventStr_ContinueToSync);
			return true;
		}
		
		private bool OnDlgNo()
		{
			this.PostEvent(EventStr_ContinueToSync);
			return true;
		}
	}
	
	private class SyncFailedState_KeFu : State
	{
		public SyncFailedState_KeFu(string stateName, StateMachine machine) : base(stateName, machine)
		{

		}
		
		protected override void OnEnter ()
		{
			UI_InfoDialogPanel dlg = UIManager.Instance.infoDialogPanel;
			dlg.textLabel.localizeText = "info_sync_diamond_failed_kefu";
			dlg.Show();
			
			//这个是最后一个状态了， 不能继续转换了，调用这个方法告诉状态机，我已经完成了，不要再进行状态转换了
			this.Finish();
		}
	}
	
	/// <summary>
	/// A sync counts as successful only when the server value is non-negative and differs from the
	/// local one. For example, with a local value of 100, a server value of 100 or -1 gives false,
	/// and 160 gives true.
	/// </summary>
	public static bool IsSyncSuccess(int money)
	{
		int localMoney = Player.Instance.diamondValue_.Value;
		
		if(money < 0)
			return false;
		
		if(localMoney == money)
			return false;
		
		return true;
	}
	
	public void Sync()
	{
		// Cleared at the start so that no value from an earlier run is left over.
		syncMoney_ = ErrorSyncMoney;
		
		IPay.GetMoney(OnSyncMoneyResult);
	}
	
	private void StartMachine()
	{
		stateMachine_.Start(firstState_);
	}
	
	private void OnSyncMoneyResult(int money)
	{
		if(IsSyncSuccess(money))
		{
			LConsole.Log("Sync,第一步成功");
			UI_SyncDiamondResultDlg dlg = UIManager.Instance.syncDiamondResultDlg_;
			dlg.textLabel_.localizeText = "info_sync_diamond_success";
			dlg.Show();
			
			Player.Instance.diamondValue_.Value = money;
		}
		else
		{
			UI_SyncDiamondResultDlg dlg = UIManager.Instance.syncDiamondResultDlg_;
			// The machine starts only after this dialog has been hidden, not right away.
			dlg.onPostHide_ = StartMachine;
			dlg.textLabel_.localizeText = "info_sync_diamond_first_failed";
			dlg.Show();
		}
	}
		
}
