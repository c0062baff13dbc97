/*
 * Reads a JSON object whose keys map to numeric cut factors, and stores one entry per key in a
 * static dictionary. Each entry keeps a copy of its loaded value in cutFromLocalConfig_, so code
 * that later changes cut_ can restore the table's value through ResetToLocalConfig.
 */
using System.Collections.Generic;
using LitJson;

public class RechargeCutConfig
{
    public string key_ = string.Empty; //对应的amount缓存key
    /// <summary>
    /// Defaults to 1.0 until a loaded value replaces it.
    /// </summary>
    public float cut_ = 1.0f;
    public float cutFromLocalConfig_ = 1.0f; //本地配置表中读取到的cut

    public const string ConfigFileName = "RechargeCutConfig";

    public static Dictionary<string, RechargeCutConfig> dict_ = new Dictionary<string, RechargeCutConfig>();

    public static void Load()
    {
        ClearAll();

        string configText = ConfigUtil.GetConfigText(ConfigFileName);
        LoadFromString(configText);
    }

    public static void LoadFromString(string json_str)
    {
        dict_.Clear();

        JsonData jsonData = JsonMapper.ToObject(json_str);

        // Copies the keys into a list before the loop so they can be read by index.
        List<string> keys = [..jsonData.Keys];

        for (int keys_i = 0; keys_i < keys.Count; keys_i++)
        {
            string key = keys[keys_i];

            JsonData curData = jsonData[key];
            LConsole.Log("cutJson : " + curData.ToString());

            RechargeCutConfig data = new RechargeCutConfig();
            data.key_ = key;
            // JsonData is converted to double and then narrowed to float, so 0.85 in the JSON
            // becomes 0.85f.
            data.cut_ = (float)((double)curData);
            data.cutFromLocalConfig_ = data.cut_;

            dict_[key] = data;
        }
    }

    public void ResetToLocalConfig() 
    {
        cut_ = cutFromLocalConfig_;
    }
    
    public static void ClearAll()
    {
        dict_.Clear();
    }
}
