/*
 * Loads a tab-separated table of peach tree rows into the static dict_, keyed by id, and answers
 * questions about it by level. Load must run before the getters, which only scan dict_ as it
 * stands. Load clears dict_ first, so a reload replaces the rows instead of merging them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class PeachTreeConfig
{
	public const string ConfigFileName = "PeachTreeConfig";
	public int id_;
	public int level_;
	public float heartBuff_;
	public float levelUpChance_;
	public float levelDownChance_;
	public float levelStayChance_;
	
	// 容器
	public static Dictionary<int, PeachTreeConfig> dict_ = new Dictionary<int, PeachTreeConfig>();
	/// <summary>
	/// Scans every entry; if several rows share a level, the first one enumerated wins, and a
	/// missing level logs an error and returns null.
	/// </summary>
	public static PeachTreeConfig GetConfigByLevel(int level)
	{
		foreach(KeyValuePair<int, PeachTreeConfig> kvp in dict_)
		{
			if( kvp.Value.level_ == level )
			{
				return kvp.Value;
			}
		}
		LConsole.LogError("找不到对应等级的桃花树配置，等级为 ： " + level);
		return default(PeachTreeConfig);
	}
	public static int GetMaxLevel()
	{
		// Starting at 0 means an empty table, or one holding only negative levels, reports 0.
		int maxLevel = 0;
		foreach(KeyValuePair<int, PeachTreeConfig> kvp in dict_)
		{
			if( kvp.Value.level_ >= maxLevel )
			{
				maxLevel = kvp.Value.level_;
			}
		}
		
		LConsole.Log("桃花树的最高等级 ： " + maxLevel);
		
		return maxLevel;
	}
	public static int GetMinLevel()
	{
		// Starts above every level, so the smallest level in the table replaces it.
		int minLv = int.MaxValue;
		foreach(KeyValuePair<int, PeachTreeConfig> kvp in dict_)
		{
			if( kvp.Value.level_ <= minLv )
			{
				minLv = kvp.Value.level_;
			}
		}
		
		LConsole.Log("桃花树的最低等级 ： " + minLv);
		
		return minLv;
	}
	// 加载方法
	public static void Load()
	{
		ClearAll();

		string str = ConfigUtil.GetConfigText(ConfigFileName);
		StringReader sr = new StringReader(str);
		// The first line is a header and is read only to skip it.
		string title = sr.ReadLine();
		string prop = sr.ReadLine();
		while(prop != null)
		{
			string[] cells = prop.Split('\t');
			int index = -1;
			PeachTreeConfig that = new PeachTreeConfig();
			++index;
			that.id_ = ConfigUtil.ToInt32(cells[index]);
			// Rows whose id parses to 0, such as blank lines, are dropped before the other columns
			// are read.
			if(that.id_ == 0)
			{
				prop = sr.ReadLine(); continue;
			}
			++index;
			that.level_ = ConfigUtil.ToInt32(cells[index]);
			++index;
			that.heartBuff_ = ConfigUtil.ToFloat(cells[index]);
			++index;
			that.levelUpChance_ = ConfigUtil.ToFloat(cells[index]);
			++index;
			that.levelDownChance_ = ConfigUtil.ToFloat(cells[index]);
			++index;
			that.levelStayChance_ = ConfigUtil.ToFloat(cells[index]);
			
			//还有，用  id  来存储
			dict_[that.id_] = that;

			//再读一行
			prop = sr.ReadLine();
		}
	}

	
	
	public static void ClearAll()
	{
		dict_.Clear();
	}

}
