/*
 * Keeps a cached list of purchase records on the device and merges it with a copy from the server.
 * GetAllRecord loads the list once from an encrypted binary file in the app's persistent data
 * folder. It accepts the file only when the file's CRC matches the value stored in SecurityPrefs.
 * Add appends to that cached list, and Save re-encrypts it, stores a new CRC and drops the cache.
 * SynServerRecord posts the local count to the server; the network callbacks merge the server list
 * into the cache, report once through the event and then save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using net.zalritra.util;
using LitJson;

//购买记录
public class BuyGoodsRecord
{
	private string id;			//流水号
	private long buydate;		//购买日期
	private int count;			//購買數量
	private int money;			//金額
	private string gid;			//商品id
	/// <summary>
	/// Cache shared by every static method; null means not loaded, and Save sets it back to null
	/// after writing.
	/// </summary>
	private static List<BuyGoodsRecord> records;
	private static string path = null;


	public BuyGoodsRecord ()
	{
	}

	/// <summary>
	/// One MD5 instance shared by all GetMD5Hash calls.
	/// </summary>
	private static MD5 md5 = MD5.Create ();
	
	public delegate void SynResult (int r,List<BuyGoodsRecord> records);
	/// <summary>
	/// Holds the caller's callback while a sync is in flight; while it is set, SynServerRecord
	/// refuses a second sync, and RaiseSynResult clears it.
	/// </summary>
	public static event SynResult onSynResult = null;
	/// <summary>
	/// 交易流水号
	/// </summary>
	/// <value>The identifier.</value>
	public string Id {
		set { id = value; }
		get { return id; }
	}
	/// <summary>
	/// 購買日期
	/// </summary>
	/// <value>The buydate.</value>
	public long Buydate {
		get { 
			// Reading also stamps: a record still at 0 takes the current time, as Java-style
			// milliseconds, on first read, so DebugInfo or Save fix the date of an unset record.
			if(buydate == 0)
			{
				buydate = JavaDateUtils.ConverDateTimeToJavaMilliSecond(DateTime.Now);	
			}
			return buydate;}
		set { buydate = value;}
	}
	/// <summary>
	/// 購買金幣數量
	/// </summary>
	/// <value>The count.</value>
	public int Count {
		set { count = value; }
		get { return count; }
	}
	/// <summary>
	/// 金額
	/// </summary>
	/// <value>The money.</value>
	public int Money {
		get { return money; }
		set { money = value; }
	}
	/// <summary>
	/// 商品id
	/// </summary>
	/// <value>The gid.</value>
	public string Gid {
		get { return gid; }
		set { gid = value; }
	}
	
	public string DebugInfo {
		get { return "id:" + id + ",count:" + count + ",money:" + money + ",gid:" + gid + ",buydate:" + JavaDateUtils.ConvertJavaMiliSecondToDateTime (this.Buydate); }
	}
	
	/// <summary>
	/// 获取用户购买记录
	/// </summary>
	/// <returns>The all record.</returns>
	public static List<BuyGoodsRecord> GetAllRecord ()
	{
		if (records == null) {
			Logger.D (typeof(BuyGoodsRecord), "Start load all records.");
			if (File.Exists (Path)) {
				byte[] data = File.ReadAllBytes (Path);
				// The CRC is checked over the still-encrypted bytes, as SaveCRC computed it; with
				// no stored CRC this also fails, so the file is ignored and an empty list is used.
				if (CheckCRC (data)) {
					
					try {
						// The same call decodes here and encodes in Save; its result is not kept,
						// so the reader below works on the same array.
						Http.encryptbyte (data, GetPwd (), data.Length);
						using (System.IO.MemoryStream m = new System.IO.MemoryStream(data)) {	
							using (BinaryReader reader = new BinaryReader(m)) {
								// Layout must match Save: an Int32 count, then per record a
								// length-prefixed id string, Int64 date, Int32 count, Int32 money
								// and the gid string.
								int count = reader.ReadInt32 ();
								records = new List<BuyGoodsRecord>(count);
								for (int i=0; i<count; i++) {
									BuyGoodsRecord record = new BuyGoodsRecord ();
									record.Id = reader.ReadString ();
									record.Buydate = reader.ReadInt64 ();
									record.Count = reader.ReadInt32 ();
									record.Money = reader.ReadInt32 ();
									record.Gid = reader.ReadString();
									
									records.Add (record);
								}
							}
						}
						
					} catch (Exception ex) {
						Logger.E (typeof(BuyGoodsRecord), ex);
						// An unreadable file yields an empty list that is not cached, so records
						// stays null and the next call reads the file again.
						return new List<BuyGoodsRecord> ();
					}
					
				} else {
					Logger.W (typeof(BuyGoodsRecord), "CRC validate failure!");
				}
			}
			
			if (records == null) {
				records = new List<BuyGoodsRecord> ();
			}
			
			Logger.D (typeof(BuyGoodsRecord), "Finish load records.");
			
		}
		return records;
	}
	
	public static void Add (BuyGoodsRecord record)
	{
		GetAllRecord ();
		if(Logger.isDebug)
			Logger.D (typeof(BuyGoodsRecord), "Add record(" + record.DebugInfo + ")");
		
		if (records != null) {
			
			string id = record.Id;
			// A duplicate id keeps the first copy; nothing reaches disk until Save runs.
			for (int i=0; i<records.Count; i++) {
				if (records [i].Id == id) {
					return;
				}
			}
			records.Add (record);
		}
	}
	/// <summary>
	/// 同步服务器数据 OnSynByteResult
	/// </summary>
	/// <returns><c>true</c> if this instance syn server record the specified onResult; otherwise, <c>false</c>.</returns>
	/// <param name="onResult">On result.</param>
	public static bool SynServerRecord (SynResult onResult)
	{
		if (onSynResult == null) {
			onSynResult = onResult;
			
			// The body tells the server how many records this device holds, for example "count=3".
			byte[] q = Encoding.UTF8.GetBytes("count=" + GetAllRecord().Count);
			
			MWWW.SRequest(PayGoods.SYNBUYRECORDSURL, q)
				.RegisterOnResultByte(OnSynByteResult)
					.RegisterOnError(OnError)
						.Begin();
			
			
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Invokes the pending callback once and clears it so a new sync can start; if the callback
	/// throws, it is cleared before the exception is rethrown.
	/// </summary>
	private static void RaiseSynResult (int r,List<BuyGoodsRecord> list)
	{
		try {

			if (onSynResult != null) {
				onSynResult (r, list);	
			}
		} catch (Exception e) {

			onSynResult=null;//不是主线程时报错 
			throw e;
		}
		onSynResult = null;
	}
	
	//以下方法从网络线程调用
	private static void OnSynByteResult(byte[] result ,string www)
	{
		// A null or empty response, or a "success" flag that is not true, reports 0 with a null
		// list.
		if (result != null && result.Length > 0) {
			string r=Encoding.UTF8.GetString(result);
			JsonData json =MyJson.ToObject(r);
			if(json["success"].IsBoolean
				&& (bool)json["success"])
			{

				List<BuyGoodsRecord> list = ParseToBuyRecordList(json["result"]);
				Logger.D(typeof(BuyGoodsRecord),"Syn data count=" + list.Count);
				
				// Example: server ids A,B and local ids B,C give a cache of A,B,C, while list
				// shrinks to A, the server records this device lacked.
				if (list != null && list.Count > 0) {
					List<BuyGoodsRecord> localList=GetAllRecord();
					records = new List<BuyGoodsRecord>();
					records.AddRange(list);
					
					//从本地删除已存在服务器的记录，将不同的记录一起保存起来
					for(int i=list.Count-1; i >= 0 ; i--)
					{
						for(int j=localList.Count-1; j>=0; j--)
						{
							if(list[i].id == localList[j].id)
							{
								list.RemoveAt(i);
								localList.RemoveAt(j);
								break;
							}
						}
					}
					
					records.AddRange(localList);
				}
				
				
				// The callback gets 1 and that reduced list; Save then writes the merged cache and
				// clears it.
				RaiseSynResult(1,list);
			
				//save local records
				Save();
			}else{
				RaiseSynResult(0,null);
			}
		} else {
			RaiseSynResult(0,null);
		}
	}
	
	private static List<BuyGoodsRecord> ParseToBuyRecordList(JsonData jsonData)
	{
		List<BuyGoodsRecord> list;
			if(jsonData != null
					&& jsonData.IsArray 
					&& jsonData.Count > 0)
			{
				list = new List<BuyGoodsRecord>(jsonData.Count);
				
				for(int i =0; i < jsonData.Count; i++)
				{
					list.Add(ParseToBuyRecordInfo(jsonData[i]));
				}
			}else{
				list = new List<BuyGoodsRecord>();
			}
		return list;
	}
	
	
	private static BuyGoodsRecord ParseToBuyRecordInfo(JsonData jsonData)
	{
		// The server's "price" fills Money; id and gid become text by concatenation, while buyDate
		// and count are parsed and throw on non-numeric text.
		return new BuyGoodsRecord{
			Buydate = long.Parse(jsonData["buyDate"].ToString()),
			Count = int.Parse(jsonData["count"].ToString()),
			Money = int.Parse(jsonData["price"].ToString()),
			Id = jsonData["id"] + string.Empty,
			Gid = jsonData["gid"] + string.Empty
		};
	}
	
	/// <summary>
	/// Accepts a bare JSON array or an object whose "result" member holds it; empty text gives a
	/// new empty JsonData.
	/// </summary>
	private static JsonData ParseToLitJson(string json)
	{
		JsonData data;
		if(json != string.Empty)
		{
			data= MyJson.ToObject(json);
			if(!data.IsArray)
			data = data["result"];
		}else{
			data = new JsonData();
		}
		
		return data;
	}
	
	private static void OnError(string error ,string www)
	{
		// A network error is reported like a failed response: 0 and a null list.
		RaiseSynResult(0,null);
	}
	
	
	/// <summary>
	/// Save this instance.
	/// </summary>
	public static void Save ()
	{
		// An empty or unloaded cache writes nothing, leaving any existing file and CRC as they
		// were.
		if (records != null && records.Count > 0) {
			Logger.D (typeof(BuyGoodsRecord), "Start save records.");
			using (System.IO.MemoryStream m = new System.IO.MemoryStream()) {	
				using (BinaryWriter writer = new BinaryWriter(m)) {
					writer.Write (records.Count);
					for (int i=0; i<records.Count; i++) {
						BuyGoodsRecord record = records [i];
						writer.Write (record.Id);
						writer.Write (record.Buydate);
						writer.Write (record.Count);
						writer.Write (record.Money);
						writer.Write (record.Gid);

						if(Logger.isDebug)
							Logger.D (typeof(BuyGoodsRecord), "save record :[" + i + "]" + record.DebugInfo);
					}
				}
				
				byte[] data = m.ToArray ();
				Http.encryptbyte (data, GetPwd (), data.Length);
				// The CRC is taken after encryption so that CheckCRC, which runs before
				// decryption, sees the same bytes.
				SaveCRC (data);
				File.WriteAllBytes (Path, data);
				records = null;
			}
			
			Logger.D (typeof(BuyGoodsRecord), "Start save records.");
		}
	}
	
	
	private static string GetPwd ()
	{
		// The key joins the device identifier with the file path, so the file decodes only with
		// that same pair.
		return SystemInfo.deviceUniqueIdentifier + Path;	
	}
	
	
	public static string Path {
		get {
			if (path == null) {
				// The file name is the lowercase hex MD5 of a fixed string, so it stays the same
				// across runs.
				path = Application.persistentDataPath + "/" + GetMD5Hash ("BuyGoods");
			}
			return path;
		}
	}
	
	public static string GetMD5Hash (string input)
	{
		byte[] hash = md5.ComputeHash (Encoding.UTF8.GetBytes (input));
		
		StringBuilder sb = new StringBuilder ();
		
		for (int i=0; i<hash.Length; i++) {
			// Each byte becomes two lowercase hex digits, so a 16-byte digest gives 32 characters.
			sb.Append (hash [i].ToString ("x2"));
		}
		
		return sb.ToString ();
	}
	
	private static void SaveCRC (byte[] data)
	{
		
		CRC32 crc32 = CRC32.GetInstance ();
		crc32.Reset ();
		crc32.Crc (data);
		// The CRC is stored as decimal text in SecurityPrefs, keyed by the file path.
		SecurityPrefs.SetString (Path, crc32.Value + string.Empty);
		SecurityPrefs.Save ();
		
	}
	
	/// <summary>
	/// Checks the CR.
	/// </summary>
	/// <returns><c>true</c>, if CR was checked, <c>false</c> otherwise.</returns>
	/// <param name="data">Data.</param>
	private static bool CheckCRC (byte[] data)
	{
		string crc = SecurityPrefs.GetString (Path, string.Empty);
		
		if (crc != string.Empty) {
			
			CRC32 crc32 = CRC32.GetInstance ();
			crc32.Reset ();
			crc32.Crc (data);
			long crcValue = crc32.Value;
			if (long.Parse (crc) == crcValue) {
				return true;
			} else {
				Logger.E (typeof(BuyGoodsRecord), "CRC Mismatch. Expected " + crc + ", got " + crcValue + ".");
			}
			
		}
		
		return false;
		
	}
	
	

}
