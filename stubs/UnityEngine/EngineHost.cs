// NOT Unity API: the host's entry into the engine stand-in. Unity's player loop is replaced by a host
// (example/Program.cs, the tests) that registers scene builders, loads a scene and runs frames on a fixed
// clock. The frame loop, the coroutine scheduler, Invoke and deferred Destroy live here too.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class EngineHost
	{
		// Time.deltaTime of every frame.
		public const float FrameStep = 0.05f;

		// Set by Application.Quit.
		public static bool QuitRequested;

		// Every AndroidJavaClass/AndroidJavaObject call, as "Class.Method(args)".
		public static List<string> DeviceLog = new List<string>();

		// What Input.acceleration reads (the phone's tilt or shake).
		public static Vector3 Acceleration;

		// What Application.internetReachability reads.
		public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		internal static readonly List<GameObject> objects_ = new List<GameObject>();
		internal static Scene.Scope scope_ = new Scene.Scope();
		internal static int frame_;
		internal static HashSet<KeyCode> keys_ = new HashSet<KeyCode>();
		internal static HashSet<string> guiClicks_ = new HashSet<string>();
		internal static HashSet<string> guiDrawn_ = new HashSet<string>();

		static readonly Dictionary<string, System.Action> scenes_ = new Dictionary<string, System.Action>();
		static HashSet<KeyCode> nextKeys_ = new HashSet<KeyCode>();
		static HashSet<string> nextGuiClicks_ = new HashSet<string>();
		static readonly List<Coroutine> coroutines_ = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, double>> destroys_ = new List<KeyValuePair<Object, double>>();
		static readonly List<Invocation> invokes_ = new List<Invocation>();
		static readonly List<string[]> nativeMessages_ = new List<string[]>();
		static bool inFrame_;
		static string pendingScene_;

		sealed class Invocation
		{
			internal MonoBehaviour owner_;
			internal string name_;
			internal double at_;
		}

		internal static double Now { get { return frame_ * (double)FrameStep; } }

		public static void RegisterScene(string name, System.Action build) { scenes_[name] = build; }

		// Loads a scene: the objects not kept by DontDestroyOnLoad go, then the scene's builder makes the new
		// ones. From the host, at once; inside a frame, at its end.
		public static void LoadScene(string name)
		{
			if (inFrame_)
				pendingScene_ = name;
			else
				DoLoad(name);
		}

		// Application.LoadLevel, as in Unity: at the end of the running frame (or of the next one, where a
		// host's input made the call), so the calling script finishes in its own scene.
		internal static void RequestLoad(string name) { pendingScene_ = name; }

		static void DoLoad(string name)
		{
			if (!scenes_.TryGetValue(name, out System.Action build))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has no registered builder");
				return;
			}
			Debug.Log("LoadLevel " + name);
			foreach (GameObject go in Live())
				if (go.transform.parent_ == null && !go.keep_)
					Scene.DestroyNow(go);
			scope_ = new Scene.Scope();
			Scene.BeginBatch();
			try
			{
				build();
			}
			finally
			{
				Scene.EndBatch();
			}
		}

		// One frame, in Unity's order: Start for scripts that have not started, Update, Invoke and
		// coroutines, LateUpdate, OnGUI, end-of-frame coroutines, then the Destroy calls that are due.
		public static void Frame()
		{
			if (inFrame_)
				return;
			inFrame_ = true;
			frame_++;
			keys_ = nextKeys_;
			nextKeys_ = new HashSet<KeyCode>();
			guiClicks_ = nextGuiClicks_;
			nextGuiClicks_ = new HashSet<string>();
			guiDrawn_.Clear();
			try
			{
				foreach (string[] m in nativeMessages_.ToArray())
				{
					nativeMessages_.Remove(m);
					GameObject go = GameObject.Find(m[0]);
					if (go == null)
						Debug.LogWarning("UnitySendMessage: no active object " + m[0]);
					else
						go.SendMessage(m[1], m[2], SendMessageOptions.DontRequireReceiver);
				}
				List<MonoBehaviour> scripts = Running();
				foreach (MonoBehaviour mb in scripts)
					if (IsRunning(mb) && !mb.started_)
					{
						mb.started_ = true;
						Scene.Call(mb, "Start", null, false, out object result);
						if (result is IEnumerator routine)
							StartCoroutine(mb, routine, null);
					}
				Each(scripts, "Update");
				RunInvokes();
				RunCoroutines(false);
				Each(scripts, "LateUpdate");
				Each(scripts, "OnGUI");
				RunCoroutines(true);
				RunDestroys();
			}
			finally
			{
				inFrame_ = false;
			}
			if (pendingScene_ != null)
			{
				string name = pendingScene_;
				pendingScene_ = null;
				DoLoad(name);
			}
		}

		// Frames for that much game time.
		public static void Run(float seconds)
		{
			int n = (int)System.Math.Ceiling(seconds / FrameStep - 1e-4);
			for (int i = 0; i < n; i++)
				Frame();
		}

		public static List<GameObject> ActiveObjects()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in objects_)
				if (go.activeInHierarchy)
					list.Add(go);
			return list;
		}

		// Input.GetKeyDown(key) is true during the next frame.
		public static void PressKey(KeyCode key) { nextKeys_.Add(key); }

		// GUI.Button with this label answers true during the next frame.
		public static void ClickGUI(string label) { nextGuiClicks_.Add(label); }

		// Whether a GUI.Button with this label was drawn in the last frame.
		public static bool GUIDrawn(string label) { return guiDrawn_.Contains(label); }

		// A message from the phone's native code to a script (Unity's UnitySendMessage): delivered at the
		// start of the next frame to the active object of that name.
		internal static void UnitySendMessage(string objectName, string method, string message)
		{
			nativeMessages_.Add(new[] { objectName, method, message });
		}

		// The user presses OK (or Cancel) on the phone's open alert dialog; false where none is open.
		public static bool AnswerDialog(bool ok)
		{
			string[] d = AndroidJavaObject.dialog_;
			AndroidJavaObject.dialog_ = null;
			if (d != null)
				UnitySendMessage(d[0], d[1], ok ? "OK" : "Cancel");
			return d != null;
		}

		// The phone sends the application to the background (true) or back; its focus goes and comes.
		public static void ApplicationPause(bool paused) { Broadcast("OnApplicationPause", paused); }
		public static void ApplicationFocus(bool focused) { Broadcast("OnApplicationFocus", focused); }

		// Destroys every object (kept ones too) and clears coroutines, Invoke calls, the scene, input, the
		// clock and the loaded resources, so a test starts clean. Registered builders stay.
		public static void Reset()
		{
			foreach (GameObject go in Live())
				if (go.transform.parent_ == null)
					Scene.DestroyNow(go);
			objects_.Clear();
			Scene.Reset();
			coroutines_.Clear();
			destroys_.Clear();
			invokes_.Clear();
			pendingScene_ = null;
			scope_ = new Scene.Scope();
			frame_ = 0;
			keys_.Clear();
			nextKeys_.Clear();
			guiClicks_.Clear();
			nextGuiClicks_.Clear();
			guiDrawn_.Clear();
			Acceleration = Vector3.zero;
			Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			QuitRequested = false;
			DeviceLog.Clear();
			nativeMessages_.Clear();
			AndroidJavaObject.signedIn_ = false;
			AndroidJavaObject.dialog_ = null;
			Resources.Clear();
			PlayerPrefs.Clear();
			SystemInfo.Clear();
		}

		// ---- internals ----

		internal static GameObject[] Live() { return objects_.ToArray(); }

		static List<MonoBehaviour> Running()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects_)
				if (go.activeInHierarchy)
					foreach (Component c in go.components_)
						if (c is MonoBehaviour mb && IsRunning(mb))
							list.Add(mb);
			return list;
		}

		static bool IsRunning(MonoBehaviour mb)
		{
			return !mb.destroyed_ && mb.awoken_ && mb.enabled && mb.go_.activeInHierarchy;
		}

		static void Each(List<MonoBehaviour> scripts, string method)
		{
			foreach (MonoBehaviour mb in scripts)
				if (IsRunning(mb) && mb.started_)
					Scene.Call(mb, method);
		}

		static void Broadcast(string method, bool value)
		{
			foreach (MonoBehaviour mb in Running())
				if (IsRunning(mb))
					Scene.Call(mb, method, value, true, out _);
		}

		internal static void QueueDestroy(Object obj, float delay)
		{
			destroys_.Add(new KeyValuePair<Object, double>(obj, Now + delay));
		}

		static void RunDestroys()
		{
			foreach (KeyValuePair<Object, double> d in destroys_.ToArray())
				if (Now >= d.Value - 1e-6)
				{
					destroys_.Remove(d);
					Scene.DestroyNow(d.Key);
				}
		}

		internal static void AddInvoke(MonoBehaviour owner, string name, float delay)
		{
			invokes_.Add(new Invocation { owner_ = owner, name_ = name, at_ = Now + System.Math.Max(delay, FrameStep / 2) });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string name)
		{
			invokes_.RemoveAll(i => ReferenceEquals(i.owner_, owner) && (name == null || i.name_ == name));
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes_.ToArray())
				if (Now >= i.at_ - 1e-6 && invokes_.Remove(i) && !i.owner_.destroyed_)
					Scene.Call(i.owner_, i.name_);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null)
				return null;
			if (!owner.go_.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!", owner);
				return null;
			}
			Coroutine co = new Coroutine { owner_ = owner, name_ = name };
			co.stack_.Push(routine);
			coroutines_.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine co in coroutines_)
				if (ReferenceEquals(co.owner_, owner) && (name == null || co.name_ == name))
					co.done_ = true;
		}

		// Runs the coroutine to its next yield: a yielded IEnumerator runs nested, anything else is waited for.
		static void Step(Coroutine co)
		{
			co.steppedFrame_ = frame_;
			while (!co.done_)
			{
				IEnumerator top = co.stack_.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (System.Exception e)
				{
					Debug.LogException(e, co.owner_);
					co.done_ = true;
					return;
				}
				if (!more)
				{
					co.stack_.Pop();
					co.done_ = co.stack_.Count == 0;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested)
				{
					co.stack_.Push(nested);
					continue;
				}
				co.wait_ = y;
				if (y is WaitForSeconds w)
					co.resumeAt_ = Now + w.seconds_;
				return;
			}
		}

		// null (or any other value) resumes on the next frame, WaitForSeconds once its time has come, WWW
		// once it is done, a Coroutine once it has ended, WaitForEndOfFrame at the end of the frame.
		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines_.ToArray())
			{
				if (co.done_)
					continue;
				if (co.owner_.destroyed_ || !co.owner_.go_.activeInHierarchy)
				{
					co.done_ = true;
					continue;
				}
				object w = co.wait_;
				bool ready;
				if (w is WaitForEndOfFrame)
					ready = endOfFrame;
				else if (endOfFrame || co.steppedFrame_ == frame_)
					ready = false;
				else if (w is WaitForSeconds)
					ready = Now >= co.resumeAt_ - 1e-6;
				else if (w is WWW www)
					ready = www.isDone;
				else if (w is Coroutine other)
					ready = other.done_;
				else
					ready = true;
				if (ready)
					Step(co);
			}
			coroutines_.RemoveAll(co => co.done_);
		}
	}
}
