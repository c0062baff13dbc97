using System.Collections.Generic;

/// <summary>
/// How many times each heart level has been reached (saved as HeartLevelTurn). While
/// ignoreConsume_ is set (UI_DateItem.QuickFinish raising several levels in a row) the level-ups
/// are not consumed: BatchLevelUpController waits and sends them as one award request.
/// </summary>
public class LevelTurnManager
{
	private static LevelTurnManager instance_ = new LevelTurnManager();

	public static LevelTurnManager Instance
	{
		get { return instance_; }
	}

	public Dictionary<int, int> turnDict_ = new Dictionary<int, int>();

	public bool ignoreConsume_ = false;

	public void AddTurn(int level)
	{
		int count;
		turnDict_.TryGetValue(level, out count);
		turnDict_[level] = count + 1;
	}
}
