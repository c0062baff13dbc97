// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Transform,
// Behaviour, MonoBehaviour, coroutines and the serialization attributes): the members the game's scripts
// call, run by the frame loop in EngineHost.cs.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[System.AttributeUsage(System.AttributeTargets.Field)]
	public sealed class HideInInspector : System.Attribute { }

	[System.AttributeUsage(System.AttributeTargets.Field)]
	public sealed class SerializeField : System.Attribute { }

	public class Object
	{
		string name_ = "";
		// Set once the object is really destroyed; from then on it compares equal to null, as in Unity.
		internal bool destroyed_;

		public virtual string name { get { return name_; } set { name_ = value; } }

		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && IsNull(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed_; }

		// A GameObject (or a component's object) is copied with its children: new components of the same
		// types with their serialized fields copied, references inside the copy pointing into the copy.
		// Any other object (material, texture) is copied field by field.
		public static Object Instantiate(Object original)
		{
			if (IsNull(original))
				throw new System.ArgumentException("The Object you want to instantiate is null.");
			if (original is GameObject || original is Component)
				return Scene.Copy(original);
			Object copy = (Object)original.MemberwiseClone();
			copy.name = original.name + "(Clone)";
			return copy;
		}

		// As in Unity, the object goes at the end of the frame (after t seconds), with OnDisable and OnDestroy.
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (!IsNull(obj))
				EngineHost.QueueDestroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component c ? c.gameObject : target as GameObject;
			if (!IsNull(go))
				go.transform.root.gameObject.keep_ = true;
		}

		public static Object FindObjectOfType(System.Type type)
		{
			foreach (GameObject go in EngineHost.Live())
				if (go.activeInHierarchy)
					foreach (Component c in go.components_)
						if (type.IsInstanceOfType(c) && !c.destroyed_)
							return c;
			return null;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components_ = new List<Component>();
		internal bool activeSelf_ = true;
		internal bool keep_;     // DontDestroyOnLoad
		internal bool isAsset_;  // a loaded prefab: not in the scene, no life cycle
		internal Scene.Scope scope_;
		readonly Transform transform_;

		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform_ = new Transform();
			transform_.go_ = this;
			components_.Add(transform_);
			scope_ = EngineHost.scope_;
			EngineHost.objects_.Add(this);
		}

		public Transform transform { get { return transform_; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelf_; } }
		public bool activeInHierarchy
		{
			get { return activeSelf_ && !isAsset_ && (transform_.parent_ == null || transform_.parent_.go_.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (value == activeSelf_)
				return;
			bool was = activeInHierarchy;
			activeSelf_ = value;
			Scene.ActiveChanged(this, was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(System.Type type) { return Scene.Add(this, type); }

		public T GetComponent<T>()
		{
			foreach (Component c in components_)
				if (c is T t && !c.destroyed_)
					return t;
			return default(T);
		}

		public Component GetComponent(System.Type type)
		{
			foreach (Component c in components_)
				if (type.IsInstanceOfType(c) && !c.destroyed_)
					return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components_)
				if (c is T t && !c.destroyed_)
					list.Add(t);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			Collect(transform_, includeInactive, list);
			return list.ToArray();
		}

		static void Collect<T>(Transform t, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !t.go_.activeInHierarchy)
				return;
			foreach (Component c in t.go_.components_)
				if (c is T x && !c.destroyed_)
					list.Add(x);
			foreach (Transform child in t.children_)
				Collect(child, includeInactive, list);
		}

		// An active object by name, or by a path of names ending in its own ("Parent/Child").
		public static GameObject Find(string name)
		{
			foreach (GameObject go in EngineHost.Live())
				if (go.activeInHierarchy && (go.name == name || name.Contains('/') && ("/" + go.transform.Path()).EndsWith("/" + name)))
					return go;
			return null;
		}

		public void SendMessage(string methodName) { Send(methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Send(methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Send(methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Send(methodName, value, true, options); }

		void Send(string methodName, object value, bool withValue, SendMessageOptions options)
		{
			bool received = activeInHierarchy && Deliver(methodName, value, withValue);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!", this);
		}

		public void SendMessageUpwards(string methodName)
		{
			bool received = false;
			if (activeInHierarchy)
				for (Transform t = transform_; t != null; t = t.parent_)
					received |= t.go_.Deliver(methodName, null, false);
			if (!received)
				Debug.LogError("SendMessage " + methodName + " has no receiver!", this);
		}

		// Calls the method on every script of this object (enabled or not), public or private; a method
		// that is a coroutine runs as one.
		bool Deliver(string methodName, object value, bool withValue)
		{
			bool received = false;
			foreach (Component c in components_.ToArray())
				if (c is MonoBehaviour mb && !c.destroyed_ && Scene.Call(mb, methodName, value, withValue, out object result))
				{
					received = true;
					if (result is IEnumerator routine)
						mb.StartCoroutine(routine);
				}
			return received;
		}
	}

	public class Component : Object
	{
		internal GameObject go_;
		internal bool pending_;  // made in a batch that has not ended yet

		public GameObject gameObject { get { return go_; } }
		public Transform transform { get { return go_.transform; } }
		public override string name { get { return go_.name; } set { go_.name = value; } }

		public T GetComponent<T>() { return go_.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() { return go_.GetComponentsInChildren<T>(false); }
	}

	// Positions without rotation: a child's world point is its parent's world point plus the parent's
	// world scale times the local point. localEulerAngles is held as a value only.
	public class Transform : Component
	{
		internal Transform parent_;
		internal readonly List<Transform> children_ = new List<Transform>();

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles;

		// Setting the parent keeps the local values (as Unity's SetParent(p, false)).
		public Transform parent
		{
			get { return parent_; }
			set
			{
				if (ReferenceEquals(value, parent_))
					return;
				for (Transform t = value; t != null; t = t.parent_)
					if (t == this)
						return;
				bool was = go_.activeInHierarchy;
				if (parent_ != null)
					parent_.children_.Remove(this);
				parent_ = value;
				if (value != null)
					value.children_.Add(this);
				Scene.ActiveChanged(go_, was);
			}
		}

		public Transform root { get { return parent_ == null ? this : parent_.root; } }
		public int childCount { get { return children_.Count; } }
		public Transform GetChild(int index) { return children_[index]; }
		public int GetChildCount() { return children_.Count; }

		Vector3 lossyScale { get { return parent_ == null ? localScale : Vector3.Scale(parent_.lossyScale, localScale); } }

		public Vector3 position
		{
			get { return parent_ == null ? localPosition : parent_.TransformPoint(localPosition); }
			set { localPosition = parent_ == null ? value : parent_.InverseTransformPoint(value); }
		}

		public Vector3 TransformPoint(Vector3 p) { return position + Vector3.Scale(lossyScale, p); }

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, d = p - position;
			return new Vector3(s.x == 0f ? 0f : d.x / s.x, s.y == 0f ? 0f : d.y / s.y, s.z == 0f ? 0f : d.z / s.z);
		}

		internal string Path() { return parent_ == null ? go_.name : parent_.Path() + "/" + go_.name; }
	}

	public class Behaviour : Component
	{
		internal bool enabled_ = true;

		public bool enabled
		{
			get { return enabled_; }
			set
			{
				if (value == enabled_)
					return;
				enabled_ = value;
				if (this is MonoBehaviour mb && go_ != null && go_.activeInHierarchy && mb.awoken_)
					Scene.Call(mb, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken_, started_;

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			if (!Scene.Call(this, methodName, value, value != null, out object result))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!", this);
				return null;
			}
			return EngineHost.StartCoroutine(this, result as IEnumerator, methodName);
		}

		public void StopCoroutine(string methodName) { EngineHost.StopCoroutines(this, methodName); }
		public void StopAllCoroutines() { EngineHost.StopCoroutines(this, null); }

		public void Invoke(string methodName, float time) { EngineHost.AddInvoke(this, methodName, time); }
		public void CancelInvoke(string methodName) { EngineHost.CancelInvoke(this, methodName); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds_;
		public WaitForSeconds(float seconds) { seconds_ = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	// A running coroutine: a stack of iterators (a yielded IEnumerator runs nested) and what it waits for.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner_;
		internal string name_;
		internal readonly Stack<IEnumerator> stack_ = new Stack<IEnumerator>();
		internal object wait_;
		internal double resumeAt_;
		internal int steppedFrame_ = -1;
		internal bool done_;
	}
}
