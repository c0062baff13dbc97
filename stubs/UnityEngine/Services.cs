// Stand-in for the Unity engine's services: Time, Input, Screen, Application, PlayerPrefs, SystemInfo,
// Debug, GUI, Handheld and the Android bridge (AndroidJavaClass/AndroidJavaObject, a device stand-in that
// logs each call), with the enums the game's scripts use.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = LandscapeLeft }
	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
	public enum KeyCode { None = 0, Escape = 27 }

	// The frame clock: each frame lasts EngineHost.FrameStep.
	public static class Time
	{
		public static float deltaTime { get { return EngineHost.FrameStep; } }
		public static float time { get { return (float)EngineHost.Now; } }
	}

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return EngineHost.keys_.Contains(key); }
		public static Vector3 acceleration { get { return EngineHost.Acceleration; } }
	}

	public static class Screen
	{
		public static int width { get { return 640; } }
		public static int height { get { return 960; } }
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
	}

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		// The folder named by LOVEGIRL_DATA (default ./save), made when first asked for.
		public static string persistentDataPath
		{
			get
			{
				string dir = System.Environment.GetEnvironmentVariable("LOVEGIRL_DATA");
				dir = Path.GetFullPath(string.IsNullOrEmpty(dir) ? "save" : dir);
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		// The game's build output folder, which holds Resources/ and StreamingAssets/.
		public static string dataPath { get { return System.AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }

		public static NetworkReachability internetReachability { get { return EngineHost.Reachability; } }

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			EngineHost.QuitRequested = true;
		}

		public static void LoadLevel(string name) { EngineHost.RequestLoad(name); }

		// Nothing is rendered: the file is written empty, as a blank picture.
		public static void CaptureScreenshot(string filename)
		{
			File.WriteAllBytes(Path.Combine(persistentDataPath, filename), new byte[0]);
		}
	}

	// Kept in playerprefs.json under persistentDataPath, written at each change.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values_;
		static string file_;

		static Dictionary<string, string> Values
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "playerprefs.json");
				if (values_ == null || file != file_)
				{
					file_ = file;
					values_ = File.Exists(file)
						? System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file))
						: new Dictionary<string, string>();
				}
				return values_;
			}
		}

		internal static void Clear() { values_ = null; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue)
		{
			return Values.TryGetValue(key, out string v) ? v : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value ?? "";
			Save();
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}

		public static void Save()
		{
			string json = System.Text.Json.JsonSerializer.Serialize(Values);
			File.WriteAllText(file_, json);
		}
	}

	public static class SystemInfo
	{
		static string id_, idFile_;

		// A random id made on first use and kept in persistentDataPath, so it stays the same for that folder.
		public static string deviceUniqueIdentifier
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "device_id.txt");
				if (id_ == null || file != idFile_)
				{
					idFile_ = file;
					id_ = File.Exists(file) ? File.ReadAllText(file).Trim() : "";
					if (id_.Length == 0)
					{
						id_ = System.Guid.NewGuid().ToString("N");
						File.WriteAllText(file, id_);
					}
				}
				return id_;
			}
		}

		internal static void Clear() { id_ = null; }
	}

	// To standard error.
	public static class Debug
	{
		public static void Log(object message) { Write("", message); }
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { Write("Error: ", message); }
		public static void LogException(System.Exception exception) { Write("Exception: ", exception); }
		public static void LogException(System.Exception exception, Object context) { Write("Exception: ", exception); }

		static void Write(string kind, object message) { System.Console.Error.WriteLine(kind + message); }
	}

	// Immediate-mode GUI: nothing is drawn. A button answers true in the frame the host clicks its label
	// (EngineHost.ClickGUI); a window runs its function at once.
	public static class GUI
	{
		public delegate void WindowFunction(int id);

		public static Color color = Color.white;

		public static bool Button(Rect position, string text)
		{
			EngineHost.guiDrawn_.Add(text);
			return EngineHost.guiClicks_.Contains(text);
		}
		public static void Label(Rect position, string text) { }
		public static void DragWindow(Rect position) { }

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			func(id);
			return clientRect;
		}
	}

	public static class Handheld
	{
		public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			Debug.Log("Handheld.PlayFullScreenMovie(" + path + ", " + controlMode + ")");
		}
	}

	// The device stand-in: no Java is here. Each call is logged to EngineHost.DeviceLog as
	// "Class.Method(args)" and answers the type's default, but for the publisher's sign-in, share and
	// alert dialog: PayUtils.login signs the user in (as the phone's sign-in page does once the user has)
	// and isLogined answers so; SNSUtils.Share(objName, ...) shares and answers as the native does, by a
	// message ShareCallBack("ok") to the object of that name at the next frame; ADUtils.AlertDialogOK and
	// AlertDialogOKCancel(title, message, objName, method) show the phone's dialog, which the user answers
	// (EngineHost.AnswerDialog) by a message method("OK" or "Cancel") to that object.
	public class AndroidJavaObject
	{
		internal string class_;
		internal static bool signedIn_;
		internal static string[] dialog_;

		public void CallStatic(string methodName, params object[] args) { Call(methodName, args); }

		public T CallStatic<T>(string methodName, params object[] args)
		{
			object answer = Call(methodName, args);
			return answer is T t ? t : default(T);
		}

		object Call(string methodName, object[] args)
		{
			string[] parts = new string[args == null ? 0 : args.Length];
			for (int i = 0; i < parts.Length; i++)
				parts[i] = args[i] == null ? "null" : args[i].ToString();
			string call = class_ + "." + methodName + "(" + string.Join(", ", parts) + ")";
			EngineHost.DeviceLog.Add(call);
			Debug.Log("Device: " + call);
			switch (class_ + "." + methodName)
			{
				case "net.zalritra.ad.PayUtils.login":
					signedIn_ = true;
					return null;
				case "net.zalritra.ad.PayUtils.isLogined":
					return signedIn_;
				case "net.zalritra.ad.ADUtils.AlertDialogOK":
				case "net.zalritra.ad.ADUtils.AlertDialogOKCancel":
					dialog_ = new[] { parts[2], parts[3] };
					return null;
				case "net.zalritra.ad.SNSUtils.Share":
					EngineHost.UnitySendMessage(parts[0], "ShareCallBack", "ok");
					return null;
			}
			return null;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { class_ = className; }
	}
}
