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
///   click NAME          OnClick to the active object named NAME or carrying a component NAME
///                       (a new one where none is active), and a tap at the screen centre
///   drag NAME [DX DY]   OnDrag(delta) to it, and a drag from the screen centre by the delta
///   back                the Escape key for one frame
///   wait SECONDS        runs frames for that much game time
///   screen              the active objects, with the text of their labels
///   quit
/// It ends at the end of input or when the game quits.
/// </summary>
public static class Program
{
	const int FramesAfterCommand = 3;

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
					return "usage: click NAME";
				answer = Click(args[1]);
				break;
			case "drag":
				if (args.Length != 2 && args.Length != 4)
					return "usage: drag NAME [DX DY]";
				answer = Drag(args[1], args.Length == 4 ? new Vector2(Number(args[2]), Number(args[3])) : new Vector2(100f, 0f));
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

	static string Click(string name)
	{
		GameObject target = Target(name, out string how);
		if (target != null)
			target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		bool tapped = Gesture("HostTap", Centre);
		if (target == null)
			return tapped ? "no object or component " + name + "; tapped the screen" : "no object or component " + name;
		return "clicked " + how;
	}

	static string Drag(string name, Vector2 delta)
	{
		GameObject target = Target(name, out string how);
		if (target != null)
			target.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
		bool dragged = Gesture("HostDrag", Centre, Centre + delta);
		if (target == null)
			return dragged ? "no object or component " + name + "; dragged on the screen" : "no object or component " + name;
		return "dragged " + how + " by " + delta;
	}

	// The active object named name, else the first active one carrying a component of that type, else a
	// new object carrying that component (as a scene would hold it).
	static GameObject Target(string name, out string how)
	{
		List<GameObject> active = EngineHost.ActiveObjects();
		foreach (GameObject go in active)
			if (go.name == name)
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

	// FingerGestures' host entries, where the FingerGestures stand-in has them.
	static bool Gesture(string method, params object[] args)
	{
		foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
		{
			Type t = a.GetType("FingerGestures");
			MethodInfo m = t == null ? null : t.GetMethod(method, BindingFlags.Public | BindingFlags.Static);
			if (m != null && m.GetParameters().Length == args.Length)
			{
				// As the engine does with a script's exception: logged, and the game goes on.
				try
				{
					m.Invoke(null, BindingFlags.DoNotWrapExceptions, null, args, null);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
				return true;
			}
		}
		return false;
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
