using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The state of one MWWW request (its WWW while one is in use, the status as an MWWWStatus value,
/// the byte counts), and the byte cipher that record files, server replies and the virtual
/// server's files share.
/// </summary>
public class Http
{
	public string url;
	public WWW www;
	public Dictionary<string, string> responseHeaders = new Dictionary<string, string>();
	public int mCurrentStatus = MWWWStatus.STATUS_PENDING;
	public int mStatusReason;
	public long mCurrentBytes;
	public long mTotalBytes;

	public Http(string url)
	{
		this.url = url;
	}

	/// <summary>
	/// XORs the first length bytes in place with the UTF-8 bytes of key, repeated; the same call
	/// decrypts.
	/// </summary>
	public static void encryptbyte(byte[] data, string key, int length)
	{
		byte[] keyBytes = Encoding.UTF8.GetBytes(key);
		if (keyBytes.Length == 0)
			return;
		for (int i = 0; i < length; i++)
		{
			data[i] ^= keyBytes[i % keyBytes.Length];
		}
	}

	public static string EncryptStr(string str, string key)
	{
		byte[] data = Encoding.UTF8.GetBytes(str);
		encryptbyte(data, key, data.Length);
		return Convert.ToBase64String(data);
	}

	public static string DecryptStr(string str, string key)
	{
		byte[] data = Convert.FromBase64String(str);
		encryptbyte(data, key, data.Length);
		return Encoding.UTF8.GetString(data);
	}

	/// <summary>
	/// The id the game server gives this device and app (the virtual server's gameserverid).
	/// </summary>
	public static string GetServerID()
	{
		return VirtualServerUtils.GetServerID(MWWW.APPPACKAGE);
	}
}
