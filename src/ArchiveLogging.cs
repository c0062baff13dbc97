/*
 * Keeps a named ledger of signed integer entries, each with a timestamp, as components on one
 * shared persistent GameObject, one component per name. GetLogging finds or adds the component.
 * Load reads the entries from a per-name file under persistentDataPath, but only when the file's
 * CRC matches the value kept in SecurityPrefs. Save writes them back and drops them from memory,
 * and it also runs from OnDestroy. Get sums the entries once into a cached total that Earn and
 * Cost then adjust directly, and the public readers call Load first so the lists exist.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using net.zalritra.util;
using System.Security.Cryptography;
using System.Text;
using System;
using Logger = net.zalritra.util.Logger;

/// <summary>
/// 存储记录
/// </summary>
public class ArchiveLogging : MonoBehaviour
{
    /// <summary>
    /// Shared by every instance and by the static GetMD5Hash.
    /// </summary>
    private static MD5 md5 = MD5.Create();
    public string arcName;
    private string path;
    /// <summary>
    /// Cached running total, null until Get first sums the records; after that, Earn and Cost
    /// update it instead of re-summing.
    /// </summary>
    private PropertyCrypt<int> v = null;
    /// <summary>
    /// Parallel lists: records holds signed amounts and recordtimes holds the timestamp at the same
    /// index. Null means not loaded, either since start or since the last Save.
    /// </summary>
    private List<int> records;
    private List<int> recordtimes;

    #region 获取
    // 游戏对象
    private static GameObject archiveGameObject;

    /// <summary>
    /// 获取记录对象
    /// </summary>
    public static ArchiveLogging GetLogging(Type type)
    {
        return ArchiveLogging.GetLogging(type.FullName);
    }

    /// <summary>
    /// 获取记录对象
    /// </summary>
    public static ArchiveLogging GetLogging(string name)
    {
        ArchiveLogging[] ls = GetArchiveGameObject().GetComponents<ArchiveLogging>();
        foreach (ArchiveLogging logg in ls)
        {
            // Names are compared exactly and the first match wins, so repeated calls with one name
            // return the same component.
            if (logg.arcName == name)
            {
                return logg;
            }
        }
        // Unity runs Start after AddComponent returns, so arcName is already set when Start calls
        // Load and builds Path.
        ArchiveLogging newlogging = GetArchiveGameObject().AddComponent<ArchiveLogging>();
        newlogging.arcName = name;
        return newlogging;
    }
    #endregion

    private static int GetLoggingTime()
    {
        // Stores the OLE Automation date rounded to two decimals and multiplied by 100, giving a
        // resolution of a hundredth of a day (14.4 minutes). For example, 2.376 rounds to 2.38 and
        // is stored as 238. decimal.Round sends midpoints to the even digit.
        return (int)(decimal.Round((decimal)DateTime.Now.ToOADate(), 2) * 100);
    }

    private static DateTime GetLoggingTime(int oaDate)
    {
        // Reverses the stored form by dividing by 100, so 238 becomes OA date 2.38.
        return DateTime.FromOADate(oaDate / 100.0f);
    }

    /// <summary>
    /// 加载缓存
    /// </summary>
    public void Load()
    {
        // Reads at most once per load cycle; after Save sets records to null, the next call reads
        // the file again.
        if (records == null)
        {
            Logger.D(this, "Start load records.[" + arcName + "]");
            if (File.Exists(Path))
            {
                byte[] fileBuffer = File.ReadAllBytes(Path);

                // The CRC is checked over the stored bytes before decoding. A missing
                // SecurityPrefs entry also fails the check, so the file is ignored and the ledger
                // starts empty.
                if (CheckCRC(fileBuffer))
                {
                    try
                    {
                        Http.encryptbyte(fileBuffer, GetPwd(), fileBuffer.Length);
                        using (MemoryStream ms = new MemoryStream(fileBuffer))
                        {
                            using (BinaryReader br = new BinaryReader(ms))
                            {
                                // Layout is an Int32 count followed by that many pairs of amount
                                // and timestamp, the same order Save writes.
                                int count = br.ReadInt32();
                                records = new List<int>(count);
                                recordtimes = new List<int>(count);
                                for (int i = 0; i < count; i++)
                                {
                                    records.Add(br.ReadInt32());
                                    recordtimes.Add(br.ReadInt32());
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.E(this, e);
                    }
                }
                else
                {
                    Logger.W(this, "CRC validate failure!");
                }
            }
            // Reached on no file, a CRC failure, or an exception before the lists were created;
            // empty lists let later code index them.
            if (records == null)
            {
                records = new List<int>();
                recordtimes = new List<int>();
            }
            Logger.D(this, "Finish load records.[" + arcName + "] records count=" + records.Count);
        }
    }

    public bool IsNull()
    {
        Load();
        return records == null || records.Count == 0;
    }

    /// <summary>
    /// 保存缓存
    /// </summary>
    public void Save()
    {
        // Skips when nothing is loaded or the two lists differ in length, so no file or CRC is
        // written then.
        if (records != null && records.Count == recordtimes.Count)
        {
            Logger.D(this, "Start save records.[" + arcName + "]");
            try
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    using (BinaryWriter bw = new BinaryWriter(ms))
                    {
                        bw.Write(records.Count);
                        for (int i = 0; i < records.Count; i++)
                        {
                            bw.Write(records[i]);
                            bw.Write(recordtimes[i]);
                        }
                    }
                    // Encoded after serialising; the CRC saved below is computed on these encoded
                    // bytes, which is what CheckCRC compares with the file contents.
                    byte[] buffer = ms.ToArray();
                    Http.encryptbyte(buffer, GetPwd(), buffer.Length);
                    File.WriteAllBytes(Path, buffer);

                    SaveCRC(buffer);

                    // Drops the in-memory lists so the next access reloads from disk; the cached
                    // total in v is kept.
                    records = null;
                    recordtimes = null;
                }
            }
            catch (Exception e)
            {
                Logger.E(this, e);
            }
            Logger.D(this, "Finish save records.[" + arcName + "]");
        }
    }

    /// <summary>
    /// 增加
    /// </summary>
    public bool Earn(int value)
    {
        return Earn(value, 0);
    }

    /// <summary>
    /// 增加
    /// </summary>
    public bool Earn(int value, int max)
    {
        Logger.D(this, "Earn " + value + "," + max + ".[" + arcName + "]");
        Load();
        // Clamp: with max 100, current total 90 and value 20, value becomes 10, so the total lands
        // on max. Calling Get here also makes v non-null.
        if (max > 0)
        {
            int oldvalue = Get();
            if (oldvalue + value > max)
            {
                value = max - oldvalue;
            }
        }
        // v is null only if Get has not run yet; the new entry is then counted when Get later sums
        // the list.
        if (v != null)
        {
            v.Value += value;
        }
        records.Add(value);
        recordtimes.Add(GetLoggingTime());
        return true;
    }

    /// <summary>
    /// 消费
    /// </summary>
    public bool Cost(int value)
    {
        Logger.D(this, "Cost " + value + ".[" + arcName + "]");
        Load();
        // Refuses when the total is too small, leaving records and total unchanged; Get also
        // ensures v exists before the subtraction.
        if (Get() < value)
        {
            return false;
        }
        if (v != null)
        {
            v.Value -= value;
        }
        // Costs are stored as negative amounts, so summing records gives the balance.
        records.Add(-value);
        recordtimes.Add(GetLoggingTime());
        return true;
    }

    /// <summary>
    /// 获取
    /// </summary>
    public int Get()
    {
        if (v == null)
        {
            Load();
            int r = 0;
            // Sums all signed entries; for example, +50, -20 and +10 give 40.
            for (int index = 0; index < records.Count; index++)
            {
                r += records[index];
            }
            v = new PropertyCrypt<int>(r);
        }
        int value = v.Value;
        Logger.D(this, "Get " + value + ".[" + arcName + "]");
        return value;
    }

    /// <summary>
    /// 输出到Log
    /// </summary>
    public void DebugLogs()
    {
        Load();
        StringBuilder sb = new StringBuilder();
        for (int index = 0; index < records.Count; index++)
        {
            // Zero entries fall into the Cost branch.
            if (records[index] > 0)
            {
                sb.AppendLine("Earn Value :" +records[index] + "," + GetLoggingTime(recordtimes[index]));
            }
            else
            {
                sb.AppendLine("Cost Value :" + records[index] + "," + GetLoggingTime(recordtimes[index]));
            }
        }
        Logger.D(this, sb.ToString());
    }

    public DateTime LastTime()
    {
        Load();
        if (recordtimes.Count > 0)
        {
            return GetLoggingTime(recordtimes[recordtimes.Count - 1]);
        }
        else
        {
            // DateTime.MinValue marks an empty ledger, here and in FirstTime.
            return DateTime.MinValue;
        }
    }

    public DateTime FirstTime()
    {
        Load();
        if (recordtimes.Count > 0)
        {
            return GetLoggingTime(recordtimes[0]);
        }
        else
        {
            return DateTime.MinValue;
        }
    }

    public string Path
    {
        get
        {
            if (path == null)
            {
                // The file name is the MD5 hex of the class name plus arcName, so each name gets
                // its own file. The path is cached on first build, so arcName must be set before
                // first access.
                path = Application.persistentDataPath + "/" + GetMD5Hash(typeof(ArchiveLogging).Name + arcName);
                Logger.D(this, path + "[" + arcName + "]");
            }
            return path;
        }
    }

    void Start()
    {
        Load();
    }

    void OnDestroy()
    {
        Save();
    }

    private string GetPwd()
    {
        // The key combines the device identifier with the file path.
        return SystemInfo.deviceUniqueIdentifier + Path;
    }

    public static string GetMD5Hash(string input)
    {
        byte[] data = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < data.Length; i++)
        {
            sb.Append(data[i].ToString("x"));
        }
        return sb.ToString();
    }

    private static GameObject GetArchiveGameObject()
    {
        // Unity's bool check treats a destroyed object as missing, so it is recreated.
        // DontDestroyOnLoad keeps the components across scene loads.
        if (!archiveGameObject)
        {
            archiveGameObject = new GameObject("GameObjectArchiveLogging");
            DontDestroyOnLoad(archiveGameObject);
        }
        // Reactivated because components on an inactive object do not get Start called.
        if (!archiveGameObject.activeSelf)
        {
            archiveGameObject.SetActive(true);
        }
        return archiveGameObject;
    }

    private void SaveCRC(byte[] data)
    {
        CRC32 crc = CRC32.GetInstance();
        crc.Reset();
        crc.Crc(data);
        // The CRC is stored under the file Path as key and saved at once.
        SecurityPrefs.SetString(Path, crc.Value + "");
        SecurityPrefs.Save();
    }

    private bool CheckCRC(byte[] data)
    {
        string crc = SecurityPrefs.GetString(Path, string.Empty);
        if (crc != string.Empty)
        {
            CRC32 calcCRC = CRC32.GetInstance();
            calcCRC.Reset();
            calcCRC.Crc(data);
            long calc = calcCRC.Value;
            if (long.Parse(crc) == calc)
            {
                return true;
            }
            else
            {
                Logger.E(this, "CRC Mismatch. Expected " + crc + ", got " + calc + ".[" + arcName + "]");
            }
        }
        return false;
    }
}
