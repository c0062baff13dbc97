/*
 * Exposes native download functions linked into the app binary to Unity scripts, along with plain
 * types for download records and their status and reason codes. OCDownloadMgr is a component
 * singleton that is found or created on first access. Each of its public methods forwards its
 * arguments straight to one extern function and keeps no state of its own beyond the cached
 * instance. MWWWDownloadInfo is a field-only record, and MWWWStatus only defines constants plus
 * one range check.
 */
using UnityEngine;
using System.Timers;
using System.Runtime.InteropServices;
using net.zalritra.util;
using JsonFx.Json;

public class MWWWDownloadInfo
{
    public int _id;
    public string mediaprovider_uri;
    public string title;
    public string description;
    public string uri;
    public string requesturi;
    public string media_type;
    public long total_size;
    public string local_uri;
    public long last_modified_timestamp;
    public long bytes_so_far;
    public int reason;
    public int status;

    /// <summary>
    /// When Logger.isDebug is set, every public field is written out as JSON for logging; otherwise
    /// it falls back to the default object string.
    /// </summary>
    public override string ToString()
    {
        if (Logger.isDebug)
        {
            return JsonWriter.Serialize(this);
        }
        else
        {
            return base.ToString();
        }
    }
}

public class MWWWStatus
{
	/// <summary>
	/// These values are powers of two, from 1 through 16, so each status occupies its own bit.
	/// </summary>
	public static readonly int STATUS_PENDING = 1;
	public static readonly int STATUS_RUNNING = 2;
	public static readonly int STATUS_PAUSED = 4;
	public static readonly int STATUS_SUCCESSFUL = 8;
	public static readonly int STATUS_FAILED = 16;
	
	public class Reason {
        public static readonly int PAUSED_WAITING_TO_RETRY = 1;
        public static readonly int PAUSED_WAITING_FOR_NETWORK = 2;
        public static readonly int PAUSED_QUEUED_FOR_WIFI = 3;
        public static readonly int PAUSED_UNKNOWN = 4;
        public static readonly int ERROR_FILE_ERROR = 1001;
        public static readonly int ERROR_UNHANDLED_HTTP_CODE = 1002;
        public static readonly int ERROR_HTTP_DATA_ERROR = 1004;
        public static readonly int ERROR_TOO_MANY_REDIRECTS = 1005;
        public static readonly int ERROR_INSUFFICIENT_SPACE = 1006;
        public static readonly int ERROR_DEVICE_NOT_FOUND = 1007;
        public static readonly int ERROR_CANNOT_RESUME = 1008;
        public static readonly int ERROR_FILE_ALREADY_EXISTS = 1009;
        public static readonly int MIN_ARTIFICIAL_ERROR_STATUS = 488;
        public static readonly int ERROR_UNKNOWN = 1000;
        /// <summary>
        /// Returns true for 400 through 487 and for 500 through 599. For example, 404 and 503 are
        /// true, while 488 is false because it is the artificial error floor. The 1000-range
        /// reasons above are also false.
        /// </summary>
        public static bool IsHttpErrorStatus(int reason)
        {
            if ((400 <= reason && reason < MIN_ARTIFICIAL_ERROR_STATUS)
                    || (500 <= reason && reason < 600)) {
                return true;
            }
            return false;
        }
	}
}

public class OCDownloadMgr : MonoBehaviour
{
	/// <summary>
	/// "__Internal" binds to symbols statically linked into the app, so a call throws at runtime if
	/// the native side does not define the symbol.
	/// </summary>
	[DllImport("__Internal")]
	private static extern void _OCStartDownload(string urlstr, string filePathstr, string title);
	
	[DllImport("__Internal")]
	private static extern void _OCPauseDownload();
	
	[DllImport("__Internal")]
	private static extern void _OCPauseDownloadUrl(string urlstr);
	
	[DllImport("__Internal")]
	private static extern void _OCResumeDownload();
	
	[DllImport("__Internal")]
	private static extern void _OCResumeDownloadUrl(string urlstr);

	[DllImport("__Internal")]
	private static extern void _OCCancelDownload(string urlstr);
	
	[DllImport("__Internal")]
	private static extern void _OCRestartDownload(string urlstr);
	
	[DllImport("__Internal")]
	private static extern string _OCGetDownloadList(string urlstr);

	private OCDownloadMgr() {}
	
	private static OCDownloadMgr sharedMgr_ = null;
	public static OCDownloadMgr SharedMgr
	{
		get 
		{
			// The cached instance is reused. If the field is unset, or its object was destroyed,
			// Unity's null check fails, the scene is searched, and a new GameObject is created
			// only if none is found.
			if (sharedMgr_ == null)
			{
				sharedMgr_ = FindObjectOfType(typeof(OCDownloadMgr)) as OCDownloadMgr;
				if (sharedMgr_ == null)
				{
					GameObject mgrObj = new GameObject("OCDownloadMgr");
					sharedMgr_ = mgrObj.AddComponent<OCDownloadMgr>();
				}
			}
			return sharedMgr_;
		}
	}

	
	public void StartDownload(string urlstr, string savePathStr, string titleStr)
	{
		_OCStartDownload(urlstr, savePathStr, titleStr);
	}
	
	/// <summary>
	/// The parameterless overloads call separate native entry points that take no URL.
	/// </summary>
	public void PauseDownload()
	{
		_OCPauseDownload();
	}	

	public void PauseDownload(string urlstr)
	{
		_OCPauseDownloadUrl(urlstr);
	}	
	
	public void ResumeDownload()
	{
		_OCResumeDownload();
	}	
	
	public void ResumeDownload(string urlstr)
	{
		_OCResumeDownloadUrl(urlstr);
	}

	public void CancelDownload(string urlstr)
	{
		_OCCancelDownload(urlstr);
	}
	
	public void RestartDownload(string urlstr)
	{
		_OCRestartDownload(urlstr);
	}

	/// <summary>
	/// The native string is returned unparsed.
	/// </summary>
	public string GetDownloadList(string urlstr)
	{
		return _OCGetDownloadList(urlstr);
	}
}
