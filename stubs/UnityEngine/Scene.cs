// Stand-in for the Unity engine's inner workings (not Unity API, all internal): adding components with
// their life cycle (Awake, OnEnable, OnDisable, OnDestroy), placeholders for serialized references that
// no scene fills here, copying objects for Instantiate, and calling script methods by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Scene
	{
		// How many placeholders a null array of objects gets: the most any caller reads (the money tree's
		// eight fruits).
		const int ArrayPlaceholders = 8;

		// Components of one scene or one instantiated copy. A placeholder of a game script's type is shared
		// within it, so references between placeholders end.
		internal sealed class Scope
		{
			readonly Dictionary<Type, Component> map_ = new Dictionary<Type, Component>();

			internal void Register(Component c)
			{
				if (!map_.TryGetValue(c.GetType(), out Component old) || old.destroyed_)
					map_[c.GetType()] = c;
			}

			internal Component Find(Type type)
			{
				if (map_.TryGetValue(type, out Component c) && !c.destroyed_)
					return c;
				if (type.IsAbstract)
					foreach (Component x in map_.Values)
						if (type.IsInstanceOfType(x) && !x.destroyed_)
							return x;
				return null;
			}
		}

		static int depth_;
		static List<Component> pending_ = new List<Component>();

		// Components made inside a batch (a scene build, a copy, one AddComponent) get their placeholders
		// first and then, all together, Awake and OnEnable, as a loaded scene does.
		internal static void BeginBatch() { depth_++; }

		internal static void EndBatch()
		{
			if (--depth_ > 0)
				return;
			depth_++;
			try
			{
				for (int i = 0; i < pending_.Count; i++)
					Fill(pending_[i]);
			}
			finally
			{
				depth_--;
			}
			List<Component> list = pending_;
			pending_ = new List<Component>();
			foreach (Component c in list)
				c.pending_ = false;
			foreach (Component c in list)
				if (c is MonoBehaviour mb && !c.destroyed_ && c.go_.activeInHierarchy)
					Wake(mb);
		}

		internal static void Reset()
		{
			depth_ = 0;
			pending_ = new List<Component>();
		}

		internal static Component Add(GameObject go, Type type)
		{
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
				throw new ArgumentException("AddComponent: " + type + " is not a component that can be added");
			BeginBatch();
			try
			{
				Component c = (Component)Activator.CreateInstance(type, true);
				Attach(go, c);
				return c;
			}
			finally
			{
				EndBatch();
			}
		}

		static void Attach(GameObject go, Component c)
		{
			c.go_ = go;
			go.components_.Add(c);
			if (go.isAsset_)
				return;
			go.scope_.Register(c);
			c.pending_ = true;
			pending_.Add(c);
		}

		static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken_)
			{
				mb.awoken_ = true;
				Call(mb, "Awake");
			}
			if (mb.enabled && !mb.destroyed_ && mb.go_.activeInHierarchy)
				Call(mb, "OnEnable");
		}

		// After go's activeSelf or parent changed: the scripts below it that came into the hierarchy wake
		// (Awake the first time, then OnEnable); those that left it get OnDisable and lose their coroutines.
		internal static void ActiveChanged(GameObject go, bool was)
		{
			if (go.isAsset_ || go.activeInHierarchy == was)
				return;
			Visit(go.transform, !was, true);
		}

		static void Visit(Transform t, bool active, bool top)
		{
			if (!top && !t.go_.activeSelf_)
				return;
			foreach (Component c in t.go_.components_.ToArray())
			{
				if (!(c is MonoBehaviour mb) || c.destroyed_ || c.pending_)
					continue;
				if (active)
					Wake(mb);
				else
				{
					if (mb.awoken_ && mb.enabled)
						Call(mb, "OnDisable");
					EngineHost.StopCoroutines(mb, null);
				}
			}
			foreach (Transform child in t.children_.ToArray())
				Visit(child, active, false);
		}

		// Destroys at once: OnDisable and OnDestroy for each script below, then the objects leave the scene.
		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj))
				return;
			if (obj is GameObject go)
			{
				bool active = go.activeInHierarchy;
				Transform p = go.transform.parent_;
				DestroyTree(go, active);
				if (p != null)
					p.children_.Remove(go.transform);
				go.transform.parent_ = null;
			}
			else if (obj is Transform t)
				Debug.LogError("Destroying the transform component is not allowed.", t.go_);
			else if (obj is Component c)
			{
				DestroyComponent(c, c.go_.activeInHierarchy);
				c.go_.components_.Remove(c);
			}
			else
				obj.destroyed_ = true;
		}

		// Until none are left: an OnDestroy may add children or components to an object going.
		static void DestroyTree(GameObject go, bool active)
		{
			while (go.transform.children_.Count > 0 || go.components_.Exists(c => !c.destroyed_ && !(c is Transform)))
			{
				foreach (Transform child in go.transform.children_.ToArray())
				{
					DestroyTree(child.go_, active && child.go_.activeSelf_);
					go.transform.children_.Remove(child);
				}
				foreach (Component c in go.components_.ToArray())
					if (!(c is Transform))
						DestroyComponent(c, active);
			}
			go.transform.destroyed_ = true;
			go.destroyed_ = true;
			EngineHost.objects_.Remove(go);
		}

		static void DestroyComponent(Component c, bool active)
		{
			if (c.destroyed_)
				return;
			if (c is MonoBehaviour mb)
			{
				if (mb.awoken_ && active && mb.enabled)
					Call(mb, "OnDisable");
				if (mb.awoken_)
					Call(mb, "OnDestroy");
				EngineHost.StopCoroutines(mb, null);
				EngineHost.CancelInvoke(mb, null);
			}
			c.destroyed_ = true;
		}

		// ---- placeholders ----

		static bool Serialized(FieldInfo f)
		{
			return !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && (f.Attributes & FieldAttributes.NotSerialized) == 0
				&& (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
		}

		static bool IsEngineType(Type t) { return t.Assembly == typeof(Object).Assembly; }

		// Fills the game script's serialized reference fields that are still null. The stand-ins' own
		// fields (NGUI, the engine) keep their defaults. A GameObject field that a scene points at a prefab
		// (Resources/ScenePrefabs/<field name>.prefab) gets that prefab, any other a child (see Child).
		static void Fill(Component c)
		{
			if (!(c is MonoBehaviour) || c.destroyed_)
				return;
			for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			{
				if (IsEngineType(t))
					continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (!Serialized(f) || f.IsDefined(typeof(HideInInspector), false) || f.GetValue(c) != null)
						continue;
					object v = Placeholder(c, f.FieldType, f.Name);
					if (v != null)
						f.SetValue(c, v);
				}
			}
		}

		static bool IsReference(Type t)
		{
			return typeof(Object).IsAssignableFrom(t) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour);
		}

		static object Placeholder(Component owner, Type type, string field)
		{
			if (type.IsArray)
			{
				Type e = type.GetElementType();
				if (!IsReference(e))
					return null;
				Array a = Array.CreateInstance(e, ArrayPlaceholders);
				for (int i = 0; i < a.Length; i++)
					a.SetValue(NewPlaceholder(owner, e, field, field + i), i);
				return a;
			}
			if (!IsReference(type))
				return null;
			// A game script is the one on the child named after the field (where the data made one), else on
			// the owner's own object, else shared within the scope (that ends reference cycles, and a panel
			// is one panel wherever it is named) but for another field of the owner where the data describes
			// this field's object (two objects, as the scene gives them); a stand-in's own component (a
			// label, a sprite, a sound source) fills no fields of its own, so each field gets its own, as a
			// scene would give it.
			if (typeof(Component).IsAssignableFrom(type) && !IsEngineType(type) && !owner.transform.children_.Exists(t => t.go_.name == field))
			{
				Component shared = owner.go_.GetComponent(type) ?? owner.go_.scope_.Find(type) ?? (IsSingleton(type) ? FindLive(type) : null);
				if (shared != null && !(shared.transform.parent == owner.transform && Resources.DescribesSceneObject(field)))
					return shared;
			}
			return NewPlaceholder(owner, type, field, field);
		}

		static object NewPlaceholder(Component owner, Type type, string field, string name)
		{
			if (type == typeof(GameObject))
				return Resources.ScenePrefab(field) ?? Child(owner, field, name, false);
			if (type == typeof(Transform))
				return Child(owner, field, name, false).transform;
			if (typeof(Component).IsAssignableFrom(type))
			{
				if (type.IsAbstract)
					return null;
				GameObject go = Child(owner, field, name, IsPanel(type));
				return go.GetComponent(type) ?? go.AddComponent(type);
			}
			if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null)
				return null;
			Object asset = (Object)Activator.CreateInstance(type);
			asset.name = name;
			return asset;
		}

		// A panel (the game's UI_PanelBase) is held inactive by a scene until it is shown; its Awake runs then.
		static bool IsPanel(Type type)
		{
			for (Type t = type; t != null; t = t.BaseType)
				if (t.Name == "UI_PanelBase")
					return true;
			return false;
		}

		// The owner's child of that name where the scene or prefab has one (see Resources.Populate), else a
		// blank new child (a panel inactive); either gets what the scene gives the field's object
		// (Resources/SceneObjects/<field name>.prefab), where it says.
		static GameObject Child(Component owner, string field, string name, bool inactive)
		{
			GameObject go = null;
			foreach (Transform t in owner.transform.children_)
				if (t.go_.name == name && !t.go_.destroyed_)
					go = t.go_;
			if (go == null)
			{
				go = new GameObject(name);
				go.scope_ = owner.go_.scope_;
				go.activeSelf_ = !inactive;
				go.transform.parent = owner.transform;
			}
			Resources.SceneObject(field, go, owner.gameObject);
			return go;
		}

		// A type that keeps a static reference to its own instance: a second one would replace the first.
		static bool IsSingleton(Type type)
		{
			foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (f.FieldType == type)
					return true;
			return false;
		}

		static Component FindLive(Type type)
		{
			foreach (GameObject go in EngineHost.Live())
				foreach (Component c in go.components_)
					if (c.GetType() == type && !c.destroyed_)
						return c;
			return null;
		}

		// ---- Instantiate ----

		internal static Object Copy(Object original)
		{
			GameObject src = original as GameObject ?? ((Component)original).go_;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			Scope scope = new Scope();
			BeginBatch();
			try
			{
				GameObject root = CopyTree(src.transform, null, map, scope);
				root.name = src.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> kv in map)
					if (kv.Key is Component sc && !(sc is Transform))
						CopyFields(sc, (Component)kv.Value, map);
				return map[original];
			}
			finally
			{
				EndBatch();
			}
		}

		static GameObject CopyTree(Transform t, Transform parent, Dictionary<Object, Object> map, Scope scope)
		{
			GameObject go = new GameObject(t.go_.name);
			go.scope_ = scope;
			go.activeSelf_ = t.go_.activeSelf_;
			go.layer = t.go_.layer;
			go.transform.localPosition = t.localPosition;
			go.transform.localScale = t.localScale;
			go.transform.localEulerAngles = t.localEulerAngles;
			if (parent != null)
			{
				go.transform.parent_ = parent;
				parent.children_.Add(go.transform);
			}
			map[t.go_] = go;
			map[t] = go.transform;
			foreach (Component c in t.go_.components_)
			{
				if (c is Transform || c.destroyed_)
					continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				if (c is Behaviour b)
					((Behaviour)n).enabled_ = b.enabled_;
				Attach(go, n);
				map[c] = n;
			}
			foreach (Transform child in t.children_)
				CopyTree(child, go.transform, map, scope);
			return go;
		}

		// A game script's serialized fields; every field of a stand-in's own type.
		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (IsEngineType(t) ? !f.IsInitOnly : Serialized(f))
						f.SetValue(dst, Remap(f.GetValue(src), map));
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o)
				return map.TryGetValue(o, out Object m) ? m : o;
			if (v is Array a)
			{
				Array copy = (Array)a.Clone();
				if (!a.GetType().GetElementType().IsValueType)
					for (int i = 0; i < copy.Length; i++)
						copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object x in list)
					copy.Add(Remap(x, map));
				return copy;
			}
			return v;
		}

		// ---- calling script methods by name ----

		static readonly Dictionary<(Type, string), MethodInfo[]> methods_ = new Dictionary<(Type, string), MethodInfo[]>();

		static MethodInfo[] Methods(Type type, string name)
		{
			if (methods_.TryGetValue((type, name), out MethodInfo[] found))
				return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
						list.Add(m);
			return methods_[(type, name)] = list.ToArray();
		}

		internal static void Call(MonoBehaviour mb, string name) { Call(mb, name, null, false, out _); }

		// Calls mb's method with that name: with value where it takes one parameter that value fits, else
		// without arguments. An exception is logged and the caller goes on, as in Unity. False when there
		// is no such method.
		internal static bool Call(MonoBehaviour mb, string name, object value, bool withValue, out object result)
		{
			result = null;
			MethodInfo pick = null;
			object[] args = null;
			MethodInfo[] ms = Methods(mb.GetType(), name);
			foreach (MethodInfo m in ms)
				if (m.GetParameters().Length == 1 && value != null && m.GetParameters()[0].ParameterType.IsInstanceOfType(value))
				{
					pick = m;
					args = new object[] { value };
					break;
				}
			foreach (MethodInfo m in ms)
				if (pick == null && m.GetParameters().Length == 0)
					pick = m;
			foreach (MethodInfo m in ms)
				if (pick == null && value == null && withValue && !m.GetParameters()[0].ParameterType.IsValueType)
				{
					pick = m;
					args = new object[] { null };
				}
			if (pick == null)
				return false;
			try
			{
				result = pick.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			catch (Exception e)
			{
				Debug.LogException(e, mb);
			}
			return true;
		}
	}
}
