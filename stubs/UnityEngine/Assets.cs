// Stand-in for the Unity engine's assets and their loading: Resources, TextAsset, WWW, AssetBundle,
// AudioSource/AudioClip, Camera, Collider, Texture/Texture2D and Material. Nothing is drawn or heard:
// art and sound are blank objects holding their values.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	// Loads from the Resources folder beside the game's build output: <path>.txt/.json/.bytes is a TextAsset,
	// <path>.prefab a prefab (one component type name per line, added to a root object named after the
	// file), anything else a blank object of the type asked for (a Texture2D where a texture or nothing is asked for).
	public static class Resources
	{
		static readonly Dictionary<string, Object> loaded_ = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, System.Type type)
		{
			string key = path + "|" + type.FullName;
			if (!loaded_.TryGetValue(key, out Object asset) || Object.IsNull(asset))
				loaded_[key] = asset = Find(path, type);
			return asset;
		}

		internal static void Clear() { loaded_.Clear(); }

		// The scene's data for a field that it fills: ScenePrefabs/<field>.prefab is the prefab a GameObject
		// field points at; SceneObjects/<field>.prefab describes the object a field points at (see Populate).
		internal static GameObject ScenePrefab(string field)
		{
			string path = "ScenePrefabs/" + field;
			return File.Exists(FilePath(path) + ".prefab") ? (GameObject)Load(path, typeof(GameObject)) : null;
		}

		// Gives the field's object what SceneObjects/<field>.prefab describes, where there is such a file;
		// receiver is the object holding the field.
		internal static void SceneObject(string field, GameObject go, GameObject receiver)
		{
			if (DescribesSceneObject(field))
				Populate(go, File.ReadAllLines(SceneObjectFile(field)), receiver);
		}

		internal static bool DescribesSceneObject(string field) { return File.Exists(SceneObjectFile(field)); }

		static string SceneObjectFile(string field) { return FilePath("SceneObjects/" + field) + ".prefab"; }

		static string FilePath(string path) { return Path.Combine(Application.dataPath, "Resources", path); }

		static Object Find(string path, System.Type type)
		{
			string file = FilePath(path);
			if (type.IsAssignableFrom(typeof(TextAsset)))
				foreach (string ext in new[] { ".txt", ".json", ".bytes" })
					if (File.Exists(file + ext))
						return new TextAsset(File.ReadAllBytes(file + ext)) { name = Path.GetFileName(path) };
			if (type.IsAssignableFrom(typeof(GameObject)) && File.Exists(file + ".prefab"))
			{
				GameObject root = Asset(Path.GetFileName(path));
				Populate(root, File.ReadAllLines(file + ".prefab"), root);
				return root;
			}
			if (type == typeof(Object) || type == typeof(Texture))
				type = typeof(Texture2D);
			if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(Transform))
				return Asset(Path.GetFileName(path)).AddComponent(type);
			if (type == typeof(GameObject))
				return Asset(Path.GetFileName(path));
			if (type.IsAbstract || type.GetConstructor(System.Type.EmptyTypes) == null)
				return null;
			Object blank = (Object)System.Activator.CreateInstance(type);
			blank.name = Path.GetFileName(path);
			return blank;
		}

		// The plain prefab format (a .prefab file, a SceneObjects file), one object per line:
		//   [PATH:] WORD WORD ...
		// PATH ("a/b/c") is an object below the root, made along the path where missing, named by it (a
		// script's field named after a child of its object points at that child); without PATH the line is
		// about the root. Each WORD is one of:
		//   Type               a component of that type (added where the object has none)
		//   field=value        that field of the object's components set (a number, text, true/false, or
		//                      "/path" below the root: that object, "/" the root)
		//   Type>Method        a component that messages the receiver (the root, or the object holding the
		//                      field): its eventReceiver that, its functionName Method (a slider's), or its
		//                      callWhenFinished Method (a tween's, then added disabled to wait for its Begin)
		//   active, inactive   the object's starting state (placeholder panels start inactive, others active)
		// So "one component type name per line" is the plainest prefab.
		static void Populate(GameObject root, string[] lines, GameObject receiver)
		{
			foreach (string line in lines)
			{
				GameObject go = root;
				string words = line;
				int colon = line.IndexOf(':');
				if (colon >= 0)
				{
					words = line.Substring(colon + 1);
					foreach (string part in line.Substring(0, colon).Trim().Split('/'))
						go = ChildOf(go, part);
				}
				List<string> sets = new List<string>();
				foreach (string word in words.Split(new[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries))
				{
					if (word == "active" || word == "inactive")
					{
						if (go.isAsset_)
							go.activeSelf_ = word == "active";
						else
							go.SetActive(word == "active");
						continue;
					}
					if (word.Contains("="))
					{
						sets.Add(word);
						continue;
					}
					string[] parts = word.Split('>');
					System.Type t = FindType(parts[0]);
					if (t == null)
					{
						Debug.LogWarning("Prefab " + root.name + ": no component type " + parts[0]);
						continue;
					}
					Component c = go.GetComponent(t) ?? go.AddComponent(t);
					if (parts.Length > 1)
					{
						t.GetProperty("eventReceiver")?.SetValue(c, receiver);
						t.GetField("functionName")?.SetValue(c, parts[1]);
						if (t.GetField("callWhenFinished") == null)
							continue;
						t.GetField("callWhenFinished").SetValue(c, parts[1]);
						if (c is Behaviour b)
							b.enabled_ = false;
					}
				}
				foreach (string set in sets)
					SetField(root, go, set.Substring(0, set.IndexOf('=')), set.Substring(set.IndexOf('=') + 1));
			}
			// As the editor does once a prefab's values are set (a script may keep what it derives).
			foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>(true))
				Scene.Call(mb, "OnValidate");
		}

		// The child of that name, else a new one (an asset's child is an asset too).
		static GameObject ChildOf(GameObject parent, string name)
		{
			foreach (Transform c in parent.transform.children_)
				if (c.go_.name == name && !c.go_.destroyed_)
					return c.go_;
			GameObject go = parent.isAsset_ ? Asset(name) : new GameObject(name);
			go.scope_ = parent.scope_;
			go.transform.parent = parent.transform;
			return go;
		}

		// A value "/a/b" is the object at that path below the root ("/" the root itself), for a field of
		// type GameObject or of a component type (that object's component, where it has one yet).
		static void SetField(GameObject root, GameObject go, string field, string value)
		{
			foreach (Component c in go.GetComponents<Component>())
			{
				System.Reflection.FieldInfo f = c.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
				if (f == null)
					continue;
				try
				{
					if (value.StartsWith("/"))
					{
						GameObject target = root;
						foreach (string part in value.Split(new[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries))
							target = ChildOf(target, part);
						f.SetValue(c, f.FieldType == typeof(GameObject) ? target : (object)target.GetComponent(f.FieldType));
					}
					else
						f.SetValue(c, System.Convert.ChangeType(value, f.FieldType, System.Globalization.CultureInfo.InvariantCulture));
				}
				catch (System.Exception e) when (e is System.InvalidCastException || e is System.FormatException || e is System.OverflowException || e is System.ArgumentException)
				{
					Debug.LogWarning("Prefab " + go.name + ": " + field + " takes no value " + value);
				}
				return;
			}
			Debug.LogWarning("Prefab " + go.name + ": no field " + field);
		}

		// A prefab object: it stays out of the scene and out of the life cycle until Instantiate copies it.
		static GameObject Asset(string name)
		{
			GameObject go = new GameObject(name);
			go.isAsset_ = true;
			EngineHost.objects_.Remove(go);
			return go;
		}

		static System.Type FindType(string name)
		{
			foreach (System.Reflection.Assembly a in System.AppDomain.CurrentDomain.GetAssemblies())
			{
				System.Type t = a.GetType(name);
				if (t != null && typeof(Component).IsAssignableFrom(t))
					return t;
			}
			return null;
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] bytes_;

		public TextAsset() : this(new byte[0]) { }
		internal TextAsset(byte[] bytes) { bytes_ = bytes; }

		public string text { get { return new StreamReader(new MemoryStream(bytes_), true).ReadToEnd(); } }
	}

	// A download: a local path or file:// URL is read at once; http(s) goes through HttpClient in the
	// background (a coroutine may yield the WWW until isDone). responseHeaders' names are upper case.
	public class WWW
	{
		static readonly HttpClient client_ = new HttpClient { Timeout = System.TimeSpan.FromSeconds(20) };

		readonly string url_;
		volatile bool done_;
		byte[] bytes_;
		string error_;
		Dictionary<string, string> headers_ = new Dictionary<string, string>();

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, byte[] postData, Hashtable headers)
		{
			url_ = url;
			if (url.StartsWith("http://") || url.StartsWith("https://"))
			{
				Task.Run(() => Fetch(postData, headers));
				return;
			}
			string path = url.StartsWith("file://") ? new System.Uri(url).LocalPath : url;
			try
			{
				bytes_ = File.ReadAllBytes(path);
			}
			catch (System.Exception e)
			{
				error_ = "Couldn't open file " + path + ": " + e.Message;
			}
			done_ = true;
		}

		async Task Fetch(byte[] postData, Hashtable headers)
		{
			try
			{
				HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url_);
				if (postData != null)
					request.Content = new ByteArrayContent(postData);
				if (headers != null)
					foreach (DictionaryEntry h in headers)
						if (!request.Headers.TryAddWithoutValidation(h.Key.ToString(), h.Value.ToString()) && request.Content != null)
							request.Content.Headers.TryAddWithoutValidation(h.Key.ToString(), h.Value.ToString());
				using (HttpResponseMessage response = await client_.SendAsync(request))
				{
					foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers)
						headers_[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
					foreach (KeyValuePair<string, IEnumerable<string>> h in response.Content.Headers)
						headers_[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
					bytes_ = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode)
						error_ = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (System.Exception e)
			{
				error_ = e.GetBaseException().Message;
			}
			done_ = true;
		}

		public string url { get { return url_; } }
		public bool isDone { get { return done_; } }
		public string error { get { return done_ ? error_ : null; } }
		public byte[] bytes { get { return done_ && bytes_ != null ? bytes_ : new byte[0]; } }
		public string text { get { return new StreamReader(new MemoryStream(bytes), true).ReadToEnd(); } }
		public Dictionary<string, string> responseHeaders { get { return done_ ? headers_ : new Dictionary<string, string>(); } }

		// No bundle format is read here: a downloaded bundle holds one blank asset, a sound where its name
		// says mp3, else a texture.
		public AssetBundle assetBundle
		{
			get
			{
				if (!done_ || error_ != null)
					return null;
				string name = Path.GetFileNameWithoutExtension(new System.Uri(new System.Uri("file:///"), url_).LocalPath);
				Object main = url_.ToLowerInvariant().Contains("mp3") ? new AudioClip() : (Object)new Texture2D();
				main.name = name;
				return new AssetBundle(main);
			}
		}
	}

	public class AssetBundle : Object
	{
		Object main_;

		internal AssetBundle(Object main) { main_ = main; }

		public Object mainAsset { get { return main_; } }

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects && !IsNull(main_))
				main_.destroyed_ = true;
			main_ = null;
		}
	}

	public class AudioClip : Object
	{
		// A blank clip lasts no time.
		public float length { get { return 0f; } }
	}

	// Nothing is heard: a source holds its clip and volume and knows whether it plays (a blank clip
	// ends at once unless it loops).
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		bool playing_;
		double start_;

		public bool isPlaying
		{
			get { return playing_ && (loop || clip != null && EngineHost.Now - start_ < clip.length); }
		}

		public void Play()
		{
			playing_ = true;
			start_ = EngineHost.Now;
		}

		public void Pause() { playing_ = false; }
		public void Stop() { playing_ = false; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	// An orthographic view one unit high from its middle: a screen point maps to the camera's position
	// plus its offset from the screen centre divided by half the screen height, and back.
	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float half = Screen.height / 2f;
			return transform.position + new Vector3((position.x - Screen.width / 2f) / half, (position.y - half) / half, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			float half = Screen.height / 2f;
			Vector3 d = position - transform.position;
			return new Vector3(d.x * half + Screen.width / 2f, d.y * half + half, d.z);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider { }

	public class Texture : Object
	{
		public int width { get { return 1; } }
		public int height { get { return 1; } }
	}

	public class Texture2D : Texture { }

	public class Material : Object
	{
		public Texture mainTexture;

		public void SetTexture(string propertyName, Texture texture)
		{
			if (propertyName == "_MainTex")
				mainTexture = texture;
		}

		// Nothing is drawn, so no colour is kept.
		public void SetColor(string propertyName, Color color) { }
	}
}
