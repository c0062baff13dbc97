using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// The start: does Unity's part. It loads the StartGame scene, runs frames, and reads typed lines
/// from standard input, each an input the engine would deliver, answering each on one line of
/// standard output (the game logs to standard error):
///   click NAME [MSG]  a tap on the widget NAME: OnClick (or MSG, a UIButtonMessage's function) to
///                     the active object named NAME or whose path ends in NAME (e.g. itemTable_/001),
///                     else to the first active one carrying a component NAME, else to a new object
///                     carrying it (as a scene would hold it); UICamera.currentTouch is set as NGUI
///                     sets it, and a tap at the screen centre follows. Where nothing is NAME but an
///                     active script has a method NAME (a UIButtonMessage handler such as
///                     OnClick_Watering), that message to the first such object. Where an OnGUI
///                     script drew a GUI.Button labelled NAME in the last frame (NAME may hold
///                     spaces), that button.
///   tap X Y           a tap at that screen point, on no widget
///   drag NAME [DX DY] a drag from the screen centre by the delta (default 100 0) over DragFrames
///                     frames, with OnDrag(step) to the object NAME each frame where there is one
///   pinch in|out      two fingers moving together (in) or apart (out) over DragFrames frames
///   shake             the phone shaken, then held still
///   type NAME TEXT    OnInput(TEXT) to the object NAME (a UIInput: the text typed into it)
///   answer OK|Cancel  the user's press on the phone's open alert dialog (ADUtils.AlertDialog*)
///   pause             the application sent to the background for a frame, then back
///   back              the Escape key for one frame
///   wait SECONDS      runs frames for that much game time
///   screen            the active objects, with the text of their labels
///   quit
/// It ends at the end of input or when the game quits.
/// </summary>
public static class Program
{
	const int FramesAfterCommand = 3;

	// A drag lasts this many frames (0.3 s), so the game sees it take time.
	const int DragFrames = 6;

	// A shake lasts this many frames (two of the blocks the game averages the acceleration over).
	const int ShakeFrames = 24;

	/// <summary>Registers the scenes, loads the start scene and lets it settle.</summary>
	public static void Start()
	{
		Scenes.Register();
		EngineHost.LoadScene(SceneConfigTag.StartGame);
		EngineHost.Run(0.5f);
	}

	public static void Main()
	{
		Start();
		Console.WriteLine("started: " + SceneConfigTag.StartGame + ", " + EngineHost.ActiveObjects().Count + " active objects");

		string line;
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
		{
			if (line.Trim() == "quit")
				break;
			if (line.Trim().Length > 0)
				Console.WriteLine(Command(line));
		}
		Console.WriteLine(EngineHost.QuitRequested ? "the game quit" : "bye");
	}

	/// <summary>One typed line (not quit), as the start reads it; returns its answer.</summary>
	public static string Command(string line)
	{
		string[] args = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		string answer;
		switch (args[0])
		{
			case "click":
				if (args.Length < 2)
					return "usage: click NAME [MSG]";
				string rest = string.Join(" ", args, 1, args.Length - 1);
				answer = args.Length == 3 && !EngineHost.GUIDrawn(rest) ? Click(args[1], args[2]) : Click(rest, null);
				break;
			case "drag":
				if (args.Length != 2 && args.Length != 4)
					return "usage: drag NAME [DX DY]";
				answer = Drag(args[1], args.Length == 4 ? new Vector2(Number(args[2]), Number(args[3])) : new Vector2(100f, 0f));
				break;
			case "type":
				if (args.Length < 3)
					return "usage: type NAME TEXT";
				answer = TypeText(args[1], string.Join(" ", args, 2, args.Length - 2));
				break;
			case "tap":
				if (args.Length != 3)
					return "usage: tap X Y";
				Vector2 at = new Vector2(Number(args[1]), Number(args[2]));
				Safe(() => FingerGestures.HostTap(at));
				answer = "tapped the screen at " + at;
				break;
			case "pinch":
				if (args.Length != 2 || args[1] != "in" && args[1] != "out")
					return "usage: pinch in|out";
				answer = Pinch(args[1] == "out");
				break;
			case "shake":
				answer = Shake();
				break;
			case "answer":
				if (args.Length != 2 || args[1] != "OK" && args[1] != "Cancel")
					return "usage: answer OK|Cancel";
				answer = EngineHost.AnswerDialog(args[1] == "OK") ? "answered " + args[1] : "no dialog open";
				break;
			case "pause":
				EngineHost.ApplicationPause(true);
				EngineHost.Frame();
				EngineHost.ApplicationPause(false);
				answer = "paused and resumed";
				break;
			case "back":
				EngineHost.PressKey(KeyCode.Escape);
				EngineHost.Frame();
				answer = "back";
				break;
			case "wait":
				float seconds = args.Length > 1 ? Number(args[1]) : 1f;
				EngineHost.Run(seconds);
				return "waited " + seconds.ToString(CultureInfo.InvariantCulture) + " s, time " + Time.time.ToString("F2", CultureInfo.InvariantCulture);
			case "screen":
				return Screen();
			default:
				return "unknown command: " + args[0];
		}
		for (int i = 0; i < FramesAfterCommand; i++)
			EngineHost.Frame();
		return answer;
	}

	static float Number(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	static Vector2 Centre
	{
		get { return new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f); }
	}

	static string Click(string name, string method)
	{
		if (EngineHost.GUIDrawn(name))
		{
			EngineHost.ClickGUI(name);
			return "clicked GUI button " + name;
		}
		GameObject target = Target(name, out string how);
		if (target == null && method == null)
			target = MethodTarget(name, out method, out how);
		if (target != null)
			UICamera.currentTouch = new UICamera.MouseOrTouch { pos = Centre, current = target, pressed = target };
		try
		{
			if (target != null)
				target.SendMessage(method ?? "OnClick", SendMessageOptions.DontRequireReceiver);
			// As NGUI leaves it after the release: the widget under the finger, pressed no more.
			if (target != null)
				UICamera.currentTouch.pressed = null;
			Safe(() => FingerGestures.HostTap(Centre));
		}
		finally
		{
			UICamera.currentTouch = null;
		}
		if (target == null)
			return "no object, component or method " + name + "; tapped the screen";
		return method != null ? "sent " + method + " to " + how : "clicked " + how;
	}

	static string Drag(string name, Vector2 delta)
	{
		GameObject target = Target(name, out string how);
		Vector2 from = Centre;
		Safe(() => FingerGestures.HostDragBegin(from));
		for (int i = 1; i <= DragFrames; i++)
		{
			EngineHost.Frame();
			Vector2 pos = from + delta * ((float)i / DragFrames);
			if (target != null)
				target.SendMessage("OnDrag", delta * (1f / DragFrames), SendMessageOptions.DontRequireReceiver);
			Safe(() => FingerGestures.HostDragMove(pos));
		}
		Safe(() => FingerGestures.HostDragEnd(from + delta));
		if (target == null)
			return "no object or component " + name + "; dragged on the screen";
		return "dragged " + how + " by " + delta;
	}

	// Two fingers either side of the centre, moving apart (out) or together (in) over DragFrames frames.
	static string Pinch(bool apart)
	{
		float from = apart ? 50f : 150f, to = apart ? 150f : 50f;
		Vector2 c = Centre;
		Safe(() => FingerGestures.HostPinchBegin(c - new Vector2(from, 0f), c + new Vector2(from, 0f)));
		for (int i = 1; i <= DragFrames; i++)
		{
			EngineHost.Frame();
			float d = from + (to - from) * i / DragFrames;
			Safe(() => FingerGestures.HostPinchMove(c - new Vector2(d, 0f), c + new Vector2(d, 0f), 2f * (to - from) / DragFrames));
		}
		Safe(() => FingerGestures.HostPinchEnd(c - new Vector2(to, 0f), c + new Vector2(to, 0f)));
		return "pinched " + (apart ? "out" : "in");
	}

	// The phone shaken hard (the acceleration swinging by 3 g each frame) for ShakeFrames frames, then
	// held still as long.
	static string Shake()
	{
		Vector3 still = EngineHost.Acceleration;
		for (int i = 0; i < ShakeFrames; i++)
		{
			EngineHost.Acceleration = still + new Vector3(i % 2 == 0 ? 1.5f : -1.5f, 0f, 0f);
			EngineHost.Frame();
		}
		EngineHost.Acceleration = still;
		EngineHost.Run(ShakeFrames * EngineHost.FrameStep);
		return "shook the phone";
	}

	static string TypeText(string name, string text)
	{
		GameObject target = Target(name, out string how);
		if (target == null)
			return "no object or component " + name;
		target.SendMessage("OnInput", text, SendMessageOptions.DontRequireReceiver);
		return "typed \"" + text + "\" into " + how;
	}

	// The active object named name (or whose path ends in it), else the first active one carrying a
	// component of that type, else a new object carrying that component (as a scene would hold it).
	static GameObject Target(string name, out string how)
	{
		List<GameObject> active = EngineHost.ActiveObjects();
		foreach (GameObject go in active)
			if (go.name == name || name.Contains('/') && ("/" + Path(go)).EndsWith("/" + name))
			{
				how = Path(go);
				return go;
			}
		foreach (GameObject go in active)
			foreach (Component c in go.GetComponents<Component>())
				if (c.GetType().Name == name)
				{
					how = Path(go) + " (" + name + ")";
					return go;
				}
		Type type = FindComponentType(name);
		if (type == null)
		{
			how = null;
			return null;
		}
		GameObject made = new GameObject(name);
		made.AddComponent(type);
		how = "a new " + name;
		return made;
	}

	// The first active object with a script that has a method of that name (taking at most one argument).
	static GameObject MethodTarget(string name, out string method, out string how)
	{
		foreach (GameObject go in EngineHost.ActiveObjects())
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
				for (Type t = mb.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
						if (m.Name == name && m.GetParameters().Length <= 1)
						{
							method = name;
							how = Path(go) + " (" + mb.GetType().Name + ")";
							return go;
						}
		method = how = null;
		return null;
	}

	static Type FindComponentType(string name)
	{
		foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
		{
			Type t = a.GetType(name);
			if (t != null && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
				return t;
		}
		return null;
	}

	// A gesture's handlers are scripts: an exception is logged and the game goes on, as the engine does.
	static void Safe(Action gesture)
	{
		try
		{
			gesture();
		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}
	}

	// The renderer's stand-in: each active object's path, with the text of its label-like components
	// (those with a public string "text").
	static string Screen()
	{
		StringBuilder sb = new StringBuilder();
		List<GameObject> active = EngineHost.ActiveObjects();
		foreach (GameObject go in active)
		{
			sb.Append(Path(go));
			foreach (Component c in go.GetComponents<Component>())
			{
				Type t = c.GetType();
				PropertyInfo p = t.GetProperty("text", BindingFlags.Public | BindingFlags.Instance);
				FieldInfo f = t.GetField("text", BindingFlags.Public | BindingFlags.Instance);
				object text = p != null && p.PropertyType == typeof(string) && p.CanRead ? p.GetValue(c)
					: f != null && f.FieldType == typeof(string) ? f.GetValue(c) : null;
				if (text != null)
					sb.Append(" \"" + text.ToString().Replace("\n", "\\n") + "\"");
			}
			sb.Append('\n');
		}
		sb.Append(active.Count + " active objects, time " + Time.time.ToString("F2", CultureInfo.InvariantCulture));
		return sb.ToString();
	}

	static string Path(GameObject go)
	{
		string path = go.name;
		for (Transform t = go.transform.parent; t != null; t = t.parent)
			path = t.gameObject.name + "/" + path;
		return path;
	}
}
