/// <summary>
/// Loads tab-separated money tree rows from the config text into two static lookups, one keyed by
/// id and one keyed by good id. Load clears both maps, reads each row's columns in a fixed order,
/// stores the row by id, and then rebuilds the good id map from the id map, so both maps should be
/// read only after Load has run.
/// </summary>
public class MoneyTreeConfig
{
    public const string ConfigFileName = "MoneyTreeConfig";

	public int id_;
	public PropertyCrypt<int> costGold_ = new PropertyCrypt<int>(0); //花费金币
	public PropertyCrypt<int> costDiamond_ = new PropertyCrypt<int>(0); //花费钻石
	public string text_ = string.Empty; //banner文字配置
	public string smallIcon_ = string.Empty; //小的那一排的icon
	public string bigIcon_ = string.Empty; //大的那一排的icon
	public PropertyCrypt<string> goodId_ = new PropertyCrypt<string>(string.Empty);

	public static System.Collections.Generic.Dictionary<int, MoneyTreeConfig> dict_ = new System.Collections.Generic.Dictionary<int, MoneyTreeConfig>();
	public static System.Collections.Generic.Dictionary<string, MoneyTreeConfig> goodIdDict_ = new System.Collections.Generic.Dictionary<string, MoneyTreeConfig>();

    public static void Load()
    {
        ClearAll();

        string txtContent = ConfigUtil.GetConfigText(ConfigFileName);
        System.IO.StringReader sr = new System.IO.StringReader(txtContent);

        string readLine = sr.ReadLine();
        // The first ReadLine consumes the header row, and this call reads the first data row.
        readLine = sr.ReadLine();
        while (readLine != null)
        {
            string[] cStr = readLine.Split('\t');

            int index = -1;

            MoneyTreeConfig cfg = new MoneyTreeConfig();
			// Rows whose id converts to 0 are skipped without being stored.
			index++; cfg.id_ = ConfigUtil.ToInt32(cStr[index]); if (cfg.id_ == 0) { readLine = sr.ReadLine(); continue; }
			index++; cfg.costGold_.Value = ConfigUtil.ToInt32(cStr[index]); 
			index++; cfg.costDiamond_.Value = ConfigUtil.ToInt32(cStr[index]); 
			index++; cfg.text_ = cStr[index]; 
			index++; cfg.smallIcon_ = cStr[index]; 
			index++; cfg.bigIcon_ = cStr[index]; 
			index++; cfg.goodId_.Value = cStr[index]; 

            // A repeated id overwrites the row stored earlier.
            dict_[cfg.id_] = cfg;
            readLine = sr.ReadLine();
        }

		GenerateGoodIdDict();
    }

    public static void ClearAll()
    {        
        dict_.Clear();
		goodIdDict_.Clear();
    }
    
	private static void GenerateGoodIdDict() {
		foreach (System.Collections.Generic.KeyValuePair<int, MoneyTreeConfig> kv in dict_) {
			// Rows that share a good id collide here, and the one visited last is kept.
			goodIdDict_[kv.Value.goodId_.Value] = kv.Value;
		}
	}
}
