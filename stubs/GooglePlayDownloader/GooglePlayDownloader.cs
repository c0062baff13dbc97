// Stand-in for the Google Play OBB Downloader plugin (a device service). The device's expansion folder is
// the folder "obb" in persistentDataPath, if it exists; an OBB path is given only where that file exists
// (main.*.obb, patch.*.obb). FetchOBB would start the phone's downloader: here it is logged (EngineHost.DeviceLog).
using System.IO;
using UnityEngine;

public class GooglePlayDownloader
{
	public static string GetExpansionFilePath()
	{
		string path = Path.Combine(Application.persistentDataPath, "obb");
		return Directory.Exists(path) ? path : null;
	}

	public static string GetMainOBBPath(string expansionFilePath)
	{
		return FindOBB(expansionFilePath, "main.*.obb");
	}

	public static string GetPatchOBBPath(string expansionFilePath)
	{
		return FindOBB(expansionFilePath, "patch.*.obb");
	}

	static string FindOBB(string expansionFilePath, string pattern)
	{
		if (expansionFilePath == null || !Directory.Exists(expansionFilePath))
			return null;
		string[] files = Directory.GetFiles(expansionFilePath, pattern);
		return files.Length > 0 ? files[0] : null;
	}

	public static void FetchOBB()
	{
		EngineHost.DeviceLog.Add("GooglePlayDownloader.FetchOBB()");
		Debug.Log("GooglePlayDownloader.FetchOBB()");
	}
}
