using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The scene builders: each scene is a root object per driving component, named after its type;
/// the engine's placeholders make the rest. Types are found by name in the game assembly, so this
/// compiles whatever the game holds; a name it does not hold is logged and skipped.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Driving components of each small game's scene, by SmallGameConfig id (the ids
	/// UI_SmallGame_StartButton counts: 1 photo, 2 jigsaw, 3 spot-the-difference). An entry
	/// "Type.field=Other" is a reference the scene holds: that GameObject field of the Type's
	/// component points at the Other component's object (set before the placeholders fill).
	/// </summary>
	static readonly Dictionary<int, string[]> smallGames_ = new Dictionary<int, string[]>
	{
		{ 1, new[] { "PhotoMain", "Photo_UI", "WelcomeStart", "SmallGame_CloseButton",
			"WelcomeStart.notifyStartObj=PhotoMain", "SmallGame_CloseButton.notifyObj=PhotoMain" } },
		{ 3, new[] { "ZhaoChaMain", "ZhaoCha_UI", "WelcomeStart", "SmallGame_CloseButton", "ZhaoCha_Bg_Btn",
			"WelcomeStart.notifyStartObj=ZhaoChaMain", "SmallGame_CloseButton.notifyObj=ZhaoChaMain" } },
	};

	public static void Register()
	{
		Scene(SceneConfigTag.StartGame, "StartGame", "UI_StartGameDownLoadButton");
		// UI_AccessorStore: a scene object that nothing points at (MainGame.Awake finds it by type).
		// The buttons drive their badges and sprites from Update, so the scene holds them.
		Scene(SceneConfigTag.MainScene, "UIManager", "UI_AccessorStore", "MainGame",
			"UI_Button_Lock", "UI_Button_Achievement", "UI_Button_AddDiamond");

		// The small games' scene names are data: the sceneName column of SmallGameConfig.
		string file = Path.Combine(AppContext.BaseDirectory, "Resources", "Config", "SmallGameConfig.txt");
		if (!File.Exists(file))
			return;
		string[] lines = File.ReadAllLines(file);
		for (int i = 1; i < lines.Length; i++)
		{
			string[] cols = lines[i].Split('\t');
			int id;
			if (cols.Length < 2 || !int.TryParse(cols[0], out id))
				continue;
			string[] types;
			if (!smallGames_.TryGetValue(id, out types))
			{
				Debug.LogWarning("Scenes: no driving components listed for small game " + id + " (" + cols[1] + ")");
				types = new string[0];
			}
			Scene(cols[1], types);
		}
	}

	static void Scene(string name, params string[] typeNames)
	{
		EngineHost.RegisterScene(name, () => Build(typeNames));
	}

	static void Build(string[] typeNames)
	{
		Assembly game = Assembly.Load("LoveGirl");
		Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();
		foreach (string typeName in typeNames)
		{
			if (typeName.Contains("="))
				continue;
			Type type = game.GetType(typeName);
			if (type == null || !typeof(Component).IsAssignableFrom(type))
			{
				Debug.LogWarning("Scenes: the game has no component " + typeName);
				continue;
			}
			made[typeName] = new GameObject(typeName);
			made[typeName].AddComponent(type);
		}
		foreach (string link in typeNames)
		{
			string[] parts = link.Split('.', '=');
			if (parts.Length != 3 || !made.ContainsKey(parts[0]) || !made.ContainsKey(parts[2]))
				continue;
			Component c = made[parts[0]].GetComponent(game.GetType(parts[0]));
			c.GetType().GetField(parts[1]).SetValue(c, made[parts[2]]);
		}
	}
}
