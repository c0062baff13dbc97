/*
 * Concrete comparison rules that test an integer against rightValue_.Value. Most of them record
 * the outcome in ret_ before returning it. The equality rule changes meaning when name is
 * "achievement": it then reports whether that achievement is completed.
 */
using UnityEngine;


/**
 * 成就值比较类
 * */

public class AchievementCompare_BigThan : AchievementCompare
{
	public AchievementCompare_BigThan()
	{
		
	}
	
	public override bool Compare(int leftValue)
	{
		ret_ = leftValue > rightValue_.Value;
		return ret_;
	}
}


public class AchievementCompare_Equal : AchievementCompare
{
	public AchievementCompare_Equal()
	{
		
	}
	
	public override bool Compare(int leftValue)
	{
		// For any other name this is plain integer equality. For "achievement", leftValue is
		// ignored and rightValue_.Value is used as a key into AchievementConfig.dict_.
		if( name != "achievement" )
		{
			ret_ = leftValue == rightValue_.Value;
			return ret_;
		}
	
		//成就需要特殊判定 name = achievement
		if( AchievementConfig.dict_.ContainsKey(rightValue_.Value) )
			return AchievementConfig.dict_[rightValue_.Value].isCompleted_.Value;
		
		// An unknown achievement key logs a warning and counts as not met. ret_ is not assigned on
		// this path or on the lookup path.
		LConsole.LogWarning("成就不存在 : " + rightValue_.Value);
		return false;
	}
}



public class AchievementCompare_LessThan : AchievementCompare
{
	public AchievementCompare_LessThan()
	{
		
	}
	
	public override bool Compare(int leftValue)
	{
		ret_ = leftValue < rightValue_.Value;
		return ret_;
	}
}


public class AchivementCompare_BigEqual : AchievementCompare
{
	public AchivementCompare_BigEqual()
	{
		
	}
	
	public override bool Compare(int leftValue)
	{
		ret_ = leftValue >= rightValue_.Value;
		return ret_;
	}
}



public class AchievementCompare_AlwaysFalse : AchievementCompare
{
	public AchievementCompare_AlwaysFalse()
	{
		
	}
	
	public override bool Compare(int leftValue)
	{
		// Ignores leftValue and never assigns ret_.
		return false;
	}
}
