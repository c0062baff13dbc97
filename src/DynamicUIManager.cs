using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Loads UI prefabs from Resources by name when first needed and frees them again (释放内存), and
/// keeps the tutorial finger markers that panels register, found again by object name.
/// </summary>
public class DynamicUIManager
{
	private static DynamicUIManager instance_ = new DynamicUIManager();
	public static DynamicUIManager Instance
	{
		get
		{
			return instance_;
		}
	}

	Dictionary<string, GameObject> prefabDict_ = new Dictionary<string, GameObject>();
	Dictionary<string, GameObject> helpObjectDict_ = new Dictionary<string, GameObject>();

	/// <summary>
	/// An object destroyed with its scene counts as not loaded.
	/// </summary>
	public bool IsPrefabLoaded(string prefabName)
	{
		GameObject obj;
		return prefabDict_.TryGetValue(prefabName, out obj) && obj != null;
	}

	public void LoadPrefab(string prefabName, GameObject parent)
	{
		GameObject prefab = Resources.Load(prefabName, typeof(GameObject)) as GameObject;
		if(prefab == null)
		{
			LConsole.LogError("动态加载预制文件失败 : " + prefabName);
			return;
		}

		// The panels, scrolls, roll tabs and the tutorial overlay are saved inactive and appear
		// through their Show (or SetActive). The plain prefab files do not carry that flag, so it is
		// set here.
		prefab.SetActive(false);

		GameObject obj = Object.Instantiate(prefab) as GameObject;
		obj.name = prefabName;
		if(parent != null)
		{
			obj.transform.parent = parent.transform;
			obj.transform.localScale = Vector3.one;
		}
		else if(!ReferenceEquals(parent, null))
		{
			// The parent went with its scene (a script's OnDestroy while the scene unloads asks for
			// a panel): the panel serves that call and goes too.
			Object.Destroy(obj);
		}
		prefabDict_[prefabName] = obj;
	}

	public GameObject GetPrefab(string prefabName)
	{
		GameObject obj;
		prefabDict_.TryGetValue(prefabName, out obj);
		return obj;
	}

	public void UnLoadPrefab(string prefabName)
	{
		GameObject obj;
		if(!prefabDict_.TryGetValue(prefabName, out obj))
		{
			return;
		}

		prefabDict_.Remove(prefabName);
		if(obj != null)
		{
			UI_PanelBase._panelStack_.Remove(obj);
			Object.Destroy(obj);
		}
	}

	public void AddHelpObject(GameObject obj)
	{
		if(obj != null)
		{
			helpObjectDict_[obj.name] = obj;
		}
	}

	public GameObject GetHelpObject(string name)
	{
		GameObject obj;
		helpObjectDict_.TryGetValue(name, out obj);
		return obj;
	}

	public void RemoveHelpObject(GameObject obj)
	{
		foreach(KeyValuePair<string, GameObject> item in helpObjectDict_)
		{
			if(ReferenceEquals(item.Value, obj))
			{
				helpObjectDict_.Remove(item.Key);
				return;
			}
		}
	}
}
