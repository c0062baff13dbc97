using System.Collections.Generic;

/// <summary>
/// New unlocks on their way to the lock button's flash (count badge and per-type counts). They are
/// held back while WillDelay is on (a roll tab rolls, a talk or the award panel is open) and
/// delivered when it goes off. Nothing is recorded before enablePush_ is set, because the flash
/// collects the unlocks that exist when it starts.
/// </summary>
public class LockEventQueue
{
	private static LockEventQueue instance_ = new LockEventQueue();
	public static LockEventQueue Instance
	{
		get { return instance_; }
	}

	public bool enablePush_ = false;

	private bool willDelay_ = false;
	private Queue<LockConfig> queue_ = new Queue<LockConfig>();

	public bool WillDelay
	{
		get { return willDelay_; }
		set
		{
			willDelay_ = value;
			Flush();
		}
	}

	public void Push(LockConfig cf)
	{
		if (!enablePush_)
		{
			return;
		}

		queue_.Enqueue(cf);
		Flush();
	}

	void Flush()
	{
		if (willDelay_ || UIManager.Instance == null)
		{
			return;
		}

		while (queue_.Count > 0)
		{
			LockConfig cf = queue_.Dequeue();
			UIManager.Instance.lockButtonEffect.PushId(cf.id_);
			UIManager.Instance.lockButtonEffect.PushTypeId(cf.lockType_);
		}
	}
}
