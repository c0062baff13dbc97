/// <summary>
/// Save requests made during a frame (volume sliders, outfits, locks, the money tree...) are
/// coalesced: MainGame.LateUpdate runs one SaveManager.Save() for all of them.
/// </summary>
public class BatchSaveController
{
	private static BatchSaveController instance_ = new BatchSaveController();

	public static BatchSaveController Instance
	{
		get { return instance_; }
	}

	private bool willSave_ = false;

	public void PushSaveRequest()
	{
		willSave_ = true;
	}

	public void LateUpdate()
	{
		if (!willSave_)
		{
			return;
		}

		willSave_ = false;
		SaveManager.Instance.Save();
	}
}
