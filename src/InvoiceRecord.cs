/*
 * Keeps a per-device, encrypted list of purchased goods and how many of each are held, loaded
 * lazily into the static `records` cache and written back to one file under the app's persistent
 * data folder. Every lookup goes through `LoadAll`, which reads the file only when the cache is
 * null, checks a CRC kept in `SecurityPrefs`, decrypts the bytes and re-verifies each type-2
 * record before keeping it. `Add` and `Cost` change cached records in place. `Save` serializes,
 * encrypts and CRC-stamps them, then drops the cache so the next access reloads and revalidates
 * from disk.
 */
using System.Security.Cryptography;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using net.zalritra.util;
using System.IO;
using mulova.commons;

/// <summary>
/// 道具信息 signData is not null
/// </summary>
public class InvoiceRecord
{
    private string payid;       //服务器端支付记录
    private string invoice;     //购买凭证
    private string signdata;    //服务器端购买标识数据
    private string sign;        //服务器端购买标识签名
    private string gid;     //商品 id
    private int type;       //商品类型forever = 2,
    private int count;      //商品数量
    private long expireDate;    //过期时间
    private int totalCount;     //购买数量
    private long buyDate;   //购买时间
    /// <summary>
    /// Null means "not loaded yet"; `LoadAll` fills it and `Save` resets it to null after writing.
    /// </summary>
    private static List<InvoiceRecord> records;
    /// <summary>
    /// One shared MD5 instance, used by `GetMD5Hash` both for the file name and for invoice checks.
    /// </summary>
    private static System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();

    public string Payid
    {
        get { return payid; }
        set { payid = value; }
    }
    public string Invoice
    {
        get { return invoice; }
        set { invoice = value; }
    }

    public string Signdata
    {
        get { return signdata; }
        set { signdata = value; }
    }

    public string Sign
    {
        get { return sign; }
        set { sign = value; }
    }

    public string Gid
    {
        get { return gid; }
        set { gid = value; }
    }

    public int Type
    {
        get { return type; }
        set { type = value; }
    }
    public int Count
    {
        get { return count; }
        set
        {
            // Negative values are clamped to zero, so `Cost` can never drive a stored count below
            // zero.
            if (value < 0)
            {
                count = 0;
            }
            else
            {
                count = value;
            }
        }
    }

    public long ExpireDate
    {
        get { return expireDate; }
        set { expireDate = value; }
    }

    public int TotalCount
    {
        get { return totalCount; }
        set { totalCount = value; }
    }
    public long BuyDate
    {
        get { return buyDate; }
        set { buyDate = value; }
    }

    public string DebugInfo
    {
        get
        {
            // `buyDate` is shown as a local `DateTime`; `expireDate` is not part of this text.
            return string.Format("payid:{0},invoice:{1},signdata:{2},sign:{3},gid:{4},type:{5},count:{6},totalCount:{7},buyDate:{8}",
                payid, invoice, signdata, sign, gid, type, count, totalCount, JavaDateUtils.ConvertJavaMiliSecondToDateTime(buyDate));
        }
    }

    /// <summary>
    /// Merges a purchase into the record for `goods.Id`, creating it if needed; `invoice`, `payid`
    /// and the two signature strings are kept only for the forever type.
    /// </summary>
    public static void Add(string invoice, Goods goods, int count, string payid, string signd, string sign)
    {
        // `Find` calls `LoadAll` first, so `records` is non-null after this line.
        InvoiceRecord record = Find(goods.Id);
        if (record == null)
        {
            record = new InvoiceRecord();
            if (records != null)
            {
                records.Add(record);
            }
        }
        // Count and TotalCount accumulate across repeated purchases of the same gid; the type
        // branches below may reset Count but never TotalCount.
        record.Count += count;
        record.Type = (int)goods.Type;
        record.BuyDate = JavaDateUtils.ConverDateTimeToJavaMilliSecond(System.DateTime.Now);
        record.TotalCount += count;
        record.Gid = goods.Id;
        if (goods.Type == Goods.GoodsType.forever)
        {
            record.Payid = payid;
            record.Invoice = invoice;
            record.Sign = sign;
            record.Signdata = signd;
            // Only this branch writes to disk at once; the other types rely on a later `Save`
            // call.
            Save();
        }
        else if (goods.Type == Goods.GoodsType.datetime)
        {
            // `Usetime` is added directly to the millisecond timestamp, so a repeat purchase
            // restarts the expiry from now rather than extending it.
            record.ExpireDate = JavaDateUtils.ConverDateTimeToJavaMilliSecond(System.DateTime.Now) + goods.Usetime;
            record.Count = 0;
        }
        else if (goods.Type == Goods.GoodsType.immediate) //instant
        {
            record.Count = 0;
        }
        if (Logger.isDebug)
        {
            Logger.D(typeof(InvoiceRecord), record.DebugInfo);
        }
    }

    /// <summary>
    /// 物品数量减一
    /// </summary>
    /// <param name="goods"></param>
    /// <param name="count"></param>
    public static void Cost(Goods goods, int count)
    {
        if (goods.Type == Goods.GoodsType.count)
        {
            // Only goods of the count type are decremented; other types are left unchanged.
            InvoiceRecord record = Find(goods.Id);
            if (record != null)
            {
                // Decrements by exactly one, e.g. 3 becomes 2; at 0 the result of -1 is clamped
                // back to 0 by the setter.
                record.Count--;
            }
        }
    }

    private static string path;
    /// <summary>
    /// Built once and cached; the file name is the MD5 hex of a fixed word, and the same string
    /// also keys the stored CRC and feeds the encryption key.
    /// </summary>
    public static string Path
    {
        get
        {
            if (path == null)
            {
                path = Application.persistentDataPath + "/" + GetMD5Hash("Invoice");
            }
            return path;
        }
    }

    /// <summary>
    /// 查找所有此类型的道具记录
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static List<InvoiceRecord> Find(Goods.GoodsType type)
    {
        // Returns a new list each call, holding references to the cached records, so edits to its
        // items change the cache.
        LoadAll();
        List<InvoiceRecord> finds = new List<InvoiceRecord>();
        if (records != null)
        {
            InvoiceRecord record;
            for (int i = 0; i < records.Count; i++)
            {
                record = records[i];
                if (record.type == (int)type)
                {
                    finds.Add(record);
                }
            }
        }
        return finds;
    }

    /// <summary>
    /// 根据道具ID查找道具
    /// </summary>
    /// <param name="gid"></param>
    /// <returns></returns>
    public static InvoiceRecord Find(string gid)
    {
        LoadAll();
        Logger.D(typeof(InvoiceRecord), "Find record(" + gid + ")");
        if (records != null)
        {
            InvoiceRecord record;
            for (int i = 0; i < records.Count; i++)
            {
                record = records[i];
                // Returns the first record whose gid matches, or null when there is none.
                if (record.gid == gid)
                {
                    return record;
                }
            }
        }
        return null;
    }

    public static void Save()
    {
        // With no loaded or no non-empty list, nothing is written and the existing file and CRC
        // stay as they are.
        if (records != null && records.Count > 0)
        {
            Logger.D(typeof(InvoiceRecord), "Start save records.count=" + records.Count);
            using (MemoryStream ms = new MemoryStream())
            {
                using (BinaryWriter bw = new BinaryWriter(ms))
                {
                    // Layout: record count, then per record gid, type, count, expireDate,
                    // totalCount, buyDate; `LoadAll` must read fields in exactly this order.
                    bw.Write(records.Count);
                    InvoiceRecord record;
                    for (int i = 0; i < records.Count; i++)
                    {
                        record = records[i];
                        bw.Write(record.Gid);
                        bw.Write(record.Type);
                        bw.Write(record.Count);
                        bw.Write(record.ExpireDate);
                        bw.Write(record.TotalCount);
                        bw.Write(record.BuyDate);
                        // Only type-2 records carry the four invoice strings; `LoadAll` reads them
                        // back under the same test, so both sides must agree.
                        if (record.Type == 2)
                        {
                            bw.Write(record.Invoice);
                            bw.Write(record.Payid);
                            bw.Write(record.Sign);
                            bw.Write(record.Signdata);
                        }

                        if (Logger.isDebug)
                        {
                            Logger.D(typeof(InvoiceRecord), "save record :[" + i + "]" + record.DebugInfo);
                        }
                    }
                }

                byte[] data = ms.ToArray();
                // Encrypts the buffer in place with a device-specific key; `LoadAll` applies the
                // same call to the read bytes before parsing.
                Http.encryptbyte(data, GetPwd(), data.Length);
                // The CRC is taken over the encrypted bytes, which is what `CheckCRC` sees when
                // the file is read back.
                SaveCRC(data);
                File.WriteAllBytes(Path, data);
                // Dropping the cache makes the next lookup reload from disk, which reruns the CRC
                // and per-record checks.
                records = null;
            }
            Logger.D(typeof(InvoiceRecord), "Finish save records.");
        }
    }
    /// <summary>
    /// 加载所有道具信息
    /// </summary>
    /// <returns></returns>
    public static List<InvoiceRecord> LoadAll()
    {
        if (records == null)
        {
            Logger.D(typeof(InvoiceRecord), "Start load all records.");
            if (File.Exists(Path))
            {
                byte[] data = File.ReadAllBytes(Path);
                // Fails both on a mismatch and when no CRC has been stored yet, so a file without
                // a saved CRC yields an empty list.
                if (CheckCRC(data))
                {
                    try
                    {
                        Http.encryptbyte(data, GetPwd(), data.Length);
                        using (MemoryStream ms = new MemoryStream(data))
                        {
                            using (BinaryReader reader = new BinaryReader(ms))
                            {
                                int count = reader.ReadInt32();
                                records = new List<InvoiceRecord>(count);
                                InvoiceRecord record;
                                // One `Goods` instance is reused for every record's online check;
                                // only Id and Type are set on it.
                                Goods g = new Goods();
                                for (int i = 0; i < count; i++)
                                {
                                    record = new InvoiceRecord();
                                    record.gid = reader.ReadString();
                                    record.type = reader.ReadInt32();
                                    record.count = reader.ReadInt32();
                                    record.expireDate = reader.ReadInt64();
                                    record.totalCount = reader.ReadInt32();
                                    record.buyDate = reader.ReadInt64();
                                    if (record.type == 2)
                                    {
                                        record.invoice = reader.ReadString();
                                        record.payid = reader.ReadString();
                                        record.sign = reader.ReadString();
                                        record.signdata = reader.ReadString();
                                        g.Id = record.gid;
                                        g.Type = (Goods.GoodsType)System.Enum.ToObject(typeof(Goods.GoodsType), record.type);
                                        //验票
                                        if (!CheckOnline(record.invoice, g, record.payid))
                                        {
                                            Logger.E(typeof(InvoiceRecord), "Invoice validate failure! gid:" + record.gid);
                                            // A record that fails the invoice check is skipped and
                                            // not added to the cache, so it disappears at the next
                                            // `Save`.
                                            continue;
                                        }
                                        // An empty sign skips RSA verification, so such records
                                        // are kept on the invoice check alone.
                                        if (record.sign != string.Empty)
                                        {
                                            if (!RSA.Verify(Encoding.UTF8.GetBytes(record.signdata), RSA.PUBLICKEY, record.sign))
                                            {
                                                Logger.E(typeof(InvoiceRecord), "RSA validate failure! gid:" + record.gid);
                                                continue;
                                            }
                                        }
                                    }
                                    records.Add(record);
                                    if (Logger.isDebug)
                                    {
                                        Logger.D(typeof(InvoiceRecord), record.DebugInfo);
                                    }
                                }
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Logger.E(typeof(InvoiceRecord), ex);
                        // On any parse or verification exception, the caller gets a fresh empty
                        // list.
                        return new List<InvoiceRecord>();
                    }
                }
                else
                {
                    Logger.W(typeof(InvoiceRecord), "CRC validate failure!");
                }
            }
            else
            {
                Logger.D(typeof(InvoiceRecord), "not exists records.");
            }
            // Missing file or CRC failure leaves an empty, non-null cache, so later calls don't
            // retry the read.
            if (records == null)
            {
                records = new List<InvoiceRecord>();
            }
            Logger.D(typeof(InvoiceRecord), "Finish load records.");
        }
        return records;
    }

    /// <summary>
    /// 在线验证道具是否已经支付
    /// </summary>
    /// <param name="invoice"></param>
    /// <param name="goods"></param>
    /// <param name="payid"></param>
    /// <returns></returns>
    public static bool CheckOnline(string invoice, Goods goods, string payid)
    {
        // Concatenates gid, device id, server id, numeric type and payid, e.g.
        // "g1"+dev+srv+"2"+"p1"; the invoice is valid only if it equals the lowercase MD5 hex of
        // that text.
        string no = goods.Id + SystemInfo.deviceUniqueIdentifier + Http.GetServerID() + (int)goods.Type + payid;
        if (GetMD5Hash(no) == invoice)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    private static string GetPwd()
    {
        // The key combines the device id and the file path, so a file copied to another device
        // fails to decrypt.
        return SystemInfo.deviceUniqueIdentifier + Path;
    }

    /// <summary>
    /// Returns 32 lowercase hex characters: two per byte of the 16-byte MD5 digest.
    /// </summary>
    public static string GetMD5Hash(string input)
    {
        byte[] data = md5.ComputeHash(Encoding.UTF8.GetBytes(input));
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < data.Length; i++)
        {
            sb.Append(data[i].ToString("x2"));
        }
        return sb.ToString();
    }

    private static void SaveCRC(byte[] data)
    {
        CRC32 crc32 = CRC32.GetInstance();
        crc32.Reset();
        crc32.Crc(data);
        // The CRC is stored as decimal text under the file path key; `Save` is called at once so
        // it persists with the file.
        SecurityPrefs.SetString(Path, "" + crc32.Value);
        SecurityPrefs.Save();
    }

    private static bool CheckCRC(byte[] data)
    {
        string preCRCStr = SecurityPrefs.GetString(Path, string.Empty);
        if (preCRCStr != string.Empty)
        {
            CRC32 crc32 = CRC32.GetInstance();
            crc32.Reset();
            crc32.Crc(data);
            long newStr = crc32.Value;
            // The stored value must parse as a long; if it doesn't, `long.Parse` throws here,
            // outside LoadAll's try block.
            if (long.Parse(preCRCStr) == newStr)
            {
                return true;
            }
            else
            {
                Logger.E(typeof(InvoiceRecord), "CRC Mismatch. Expected " + preCRCStr + ", got " + newStr + ".");
            }
        }
        return false;
    }
}
