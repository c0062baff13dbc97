using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;
using UnityEngine;
using Xunit;

// The engine and the game are static state: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs a test as a new process of the game would: the game, the stand-ins and the start are loaded
/// anew (their statics fresh), on a data folder; lines are typed as a user at the start program does.
/// </summary>
public static class Game
{
	/// <summary>Runs body in a new process of the game on the data folder (a new empty one when null); returns the folder.</summary>
	public static string Run(Action body, string data = null)
	{
		data = data ?? Path.Combine(Path.GetTempPath(), "lovegirl-test-" + Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("LOVEGIRL_DATA", data);
		Process process = new Process();
		MethodInfo m = body.Method;
		Type type = process.LoadFromAssemblyPath(typeof(Game).Assembly.Location).GetType(m.DeclaringType.FullName);
		MethodInfo method = type.GetMethod(m.Name, BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		try
		{
			method.Invoke(m.IsStatic ? null : Activator.CreateInstance(type, true), null);
		}
		catch (TargetInvocationException e)
		{
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
		finally
		{
			process.Unload();
		}
		return data;
	}

	/// <summary>Inside Run: the start program's start, on the start screen.</summary>
	public static void Start()
	{
		Program.Start();
	}

	/// <summary>Inside Run: a player past the tutorial (every event marked finished, as HelpManager records a finished one), on the main screen.</summary>
	public static void StartPastTutorial()
	{
		Start();
		foreach (HelpConfig cf in HelpConfig.dict_.Values)
			HelpManager.Instance.eventFinishDict_[cf.eventId_] = true;
		ToMainScreen();
	}

	/// <summary>From the start screen to the main screen.</summary>
	public static void ToMainScreen()
	{
		Type("click UI_StartGame_StartButton");
		Type("wait 3");
	}

	public static string Type(string line)
	{
		return Program.Command(line);
	}

	/// <summary>Types the lines; returns the game's log (standard error) meanwhile.</summary>
	public static string Log(params string[] lines)
	{
		TextWriter err = Console.Error;
		StringWriter log = new StringWriter();
		Console.SetError(log);
		try
		{
			foreach (string line in lines)
				Type(line);
		}
		finally
		{
			Console.SetError(err);
		}
		return log.ToString();
	}

	/// <summary>The text of the open info dialog, or null.</summary>
	public static string Dialog
	{
		get { return UIManager.Instance.infoDialogPanel.gameObject.activeSelf ? UIManager.Instance.infoDialogPanel.textLabel.text : null; }
	}

	public static T Find<T>() where T : Component
	{
		foreach (GameObject go in EngineHost.ActiveObjects())
		{
			T c = go.GetComponent<T>();
			if (c != null)
				return c;
		}
		return null;
	}

	// The assemblies of the build output, loaded anew; the framework's are shared.
	sealed class Process : AssemblyLoadContext
	{
		public Process() : base(true) { }

		protected override Assembly Load(AssemblyName name)
		{
			string file = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
			return File.Exists(file) ? LoadFromAssemblyPath(file) : null;
		}
	}
}
