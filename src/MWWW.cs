using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// The game's request. Request/SRequest make one, the RegisterOn* calls add its callbacks, Begin
/// starts it. A URL under VirtualServerUtils' host is answered in-process: by its handler in
/// gameserver/u3d when there is one, else by the StreamingAssets file it maps to; any other URL
/// goes through WWW. Each request runs as a coroutine of one runner object kept across scenes, so
/// its result or error reaches the callbacks on the frame loop, never inside Begin. The last
/// argument of every callback is the request's URL.
/// </summary>
public class MWWW
{
	public static readonly string SERVERADDR = "http://localhost/gameserver/";
	public static readonly string APPPACKAGE = "perfectgirlfriend";

	public delegate void WWWResultByte(byte[] data, string www);
	public delegate void WWWError(string error, string www);
	public delegate void WWWResultAssetBundle(AssetBundle assetBundle, string www);
	/// <summary>The result lies in the local file path, size bytes from offset.</summary>
	public delegate void WWWResultOffsetSize(string path, int offset, int size, string www);
	/// <summary>The result was copied to a temporary file; DeleteRandomTmpFile removes it.</summary>
	public delegate void WWWResultTmpPath(string path, string www);

	public Http http;

	private byte[] postData_;
	private bool signed_;
	private WWWResultByte onResultByte_;
	private WWWError onError_;
	private WWWResultAssetBundle onResultAssetBundle_;
	private WWWResultOffsetSize onResultOffsetSize_;
	private WWWResultTmpPath onResultTmpPath_;

	private class Runner : MonoBehaviour { }
	private static Runner runner_;

	private MWWW(string url, byte[] postData, bool signed)
	{
		http = new Http(url);
		postData_ = postData;
		signed_ = signed;
	}

	public static MWWW Request(string url, byte[] postData)
	{
		return new MWWW(url, postData, false);
	}

	/// <summary>
	/// A signed request: its header also carries SIGN = MD5(UID_APPPACKAGE_post data), by which the
	/// server knows the sender.
	/// </summary>
	public static MWWW SRequest(string url, byte[] postData)
	{
		return new MWWW(url, postData, true);
	}

	public MWWW RegisterOnResultByte(WWWResultByte cb) { onResultByte_ += cb; return this; }
	public MWWW RegisterOnError(WWWError cb) { onError_ += cb; return this; }
	public MWWW RegisterOnResultAssetBundle(WWWResultAssetBundle cb) { onResultAssetBundle_ += cb; return this; }
	public MWWW RegisterOnResultOffsetSize(WWWResultOffsetSize cb) { onResultOffsetSize_ += cb; return this; }
	public MWWW RegisterOnResultTmpPath(WWWResultTmpPath cb) { onResultTmpPath_ += cb; return this; }

	public MWWW Begin()
	{
		if (runner_ == null)
		{
			GameObject go = new GameObject("MWWW");
			UnityEngine.Object.DontDestroyOnLoad(go);
			runner_ = go.AddComponent<Runner>();
			// Temporary files left by an earlier run are no longer played.
			if (Directory.Exists(TmpDir))
				Directory.Delete(TmpDir, true);
		}
		http.mCurrentStatus = MWWWStatus.STATUS_RUNNING;
		runner_.StartCoroutine(Run());
		return this;
	}

	private Hashtable Header()
	{
		Hashtable header = new Hashtable();
		header.Add("APPPACKAGE", APPPACKAGE);
		header.Add("UID", SystemInfo.deviceUniqueIdentifier);
		if (signed_)
		{
			string post = postData_ == null ? string.Empty : Encoding.UTF8.GetString(postData_);
			header.Add("SIGN", GetMD5Hash(SystemInfo.deviceUniqueIdentifier + "_" + APPPACKAGE + "_" + post));
		}
		return header;
	}

	private IEnumerator Run()
	{
		yield return null;
		string url = http.url;
		string fileUrl = url;
		if (VirtualServerUtils.IsUseVirtualServer(url))
		{
			MethodInfo method = VirtualServerUtils.GetVirtualMethodInfo(url);
			if (method != null)
			{
				byte[] data = null;
				string error = null;
				try
				{
					Hashtable header = VirtualServerUtils.AddGetParamsToHeader(url, Header());
					data = (byte[])method.Invoke(null, new object[] { header, http.responseHeaders, postData_ });
				}
				catch (Exception e)
				{
					error = (e.InnerException ?? e).Message;
				}
				Finish(data, error, null);
				yield break;
			}
			fileUrl = VirtualServerUtils.GetStreamingAssetsUrl(url);
			http.www = new WWW(fileUrl);
			http.responseHeaders = VirtualServerUtils.GetStreamingAssetsResponseHeader(url);
		}
		else
		{
			http.www = postData_ == null ? new WWW(url) : new WWW(url, postData_, Header());
		}
		yield return http.www;
		if (http.www.error == null && url == fileUrl)
			http.responseHeaders = http.www.responseHeaders;
		Finish(http.www.error == null ? http.www.bytes : null, http.www.error, LocalPath(fileUrl));
	}

	private void Finish(byte[] data, string error, string localPath)
	{
		string url = http.url;
		AssetBundle bundle = null;
		if (error == null && onResultAssetBundle_ != null)
		{
			bundle = http.www != null ? http.www.assetBundle : null;
			if (bundle == null)
				error = "not an asset bundle";
		}
		if (error != null)
		{
			http.mCurrentStatus = MWWWStatus.STATUS_FAILED;
			http.mStatusReason = localPath != null ? MWWWStatus.Reason.ERROR_FILE_ERROR : MWWWStatus.Reason.ERROR_HTTP_DATA_ERROR;
			LConsole.LogWarning("MWWW " + url + " : " + error);
			if (onError_ != null)
				onError_(error, url);
			return;
		}
		http.mCurrentBytes = http.mTotalBytes = data.Length;
		http.mCurrentStatus = MWWWStatus.STATUS_SUCCESSFUL;
		if (onResultByte_ != null)
			onResultByte_(data, url);
		if (onResultAssetBundle_ != null)
			onResultAssetBundle_(bundle, url);
		if (onResultOffsetSize_ != null)
			onResultOffsetSize_(localPath ?? WriteTmpFile(data, url), 0, data.Length, url);
		if (onResultTmpPath_ != null)
			onResultTmpPath_(WriteTmpFile(data, url), url);
	}

	private static string LocalPath(string url)
	{
		Uri uri;
		if (Uri.TryCreate(url, UriKind.Absolute, out uri) && uri.IsFile)
			return uri.LocalPath;
		return null;
	}

	private static string TmpDir
	{
		get { return Path.Combine(Application.persistentDataPath, "tmp"); }
	}

	private static string WriteTmpFile(byte[] data, string url)
	{
		Directory.CreateDirectory(TmpDir);
		int q = url.IndexOf('?');
		string path = Path.Combine(TmpDir, Guid.NewGuid().ToString("N") + Path.GetExtension(q == -1 ? url : url.Substring(0, q)));
		File.WriteAllBytes(path, data);
		return path;
	}

	/// <summary>
	/// Deletes a file that a RegisterOnResultTmpPath result made; any other path is left alone.
	/// </summary>
	public static void DeleteRandomTmpFile(string path)
	{
		if (!string.IsNullOrEmpty(path) && Path.GetFullPath(path).StartsWith(Path.GetFullPath(TmpDir)) && File.Exists(path))
			File.Delete(path);
	}

	public static string GetMD5Hash(string input)
	{
		return VirtualServerUtils.GetMD5Hash(input);
	}
}
