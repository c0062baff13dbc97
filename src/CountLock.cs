/// <summary>
/// A countdown latch: Reset arms it with a count and a callback, each Decrement counts down, the
/// callback runs once when the count reaches zero. Clear disarms it.
/// </summary>
public class CountLock
{
	public delegate void OnUnlock();

	private int count_ = 0;
	private OnUnlock onUnlock_ = null;

	public void Reset(int count, OnUnlock onUnlock)
	{
		count_ = count;
		onUnlock_ = onUnlock;
	}

	public void Decrement()
	{
		if (onUnlock_ == null)
		{
			return;
		}

		--count_;
		if (count_ <= 0)
		{
			OnUnlock func = onUnlock_;
			Clear();
			func();
		}
	}

	public void Clear()
	{
		count_ = 0;
		onUnlock_ = null;
	}
}
