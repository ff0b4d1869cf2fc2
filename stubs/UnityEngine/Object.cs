// Stand-in for the engine's object model: Object, GameObject, Component, Transform, Behaviour.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		internal readonly int id = ++lastId;   // creation order
		internal bool destroyed;
		string ownName = "";

		public virtual string name { get => ownName; set => ownName = value; }

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

		// Like the engine, a destroyed object compares equal to null and converts to false.
		public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
		public override int GetHashCode() => id;
		public override string ToString() => name + " (" + GetType().Name + ")";

		/// <summary>Destroys a game object (with its children) or removes a component.</summary>
		public static void Destroy(Object obj)
		{
			// Destroy takes effect at once in this stub: the object and its children are marked
			// destroyed and unregistered before the call returns. Unity delays destruction until
			// after the current Update loop. A Transform passed here is silently ignored, whereas
			// Unity logs an error.
			if (obj is GameObject go) go.DestroyTree();
			else if (obj is Component c && !(c is Transform)) c.DestroyComponent();
			else if (!ReferenceEquals(obj, null)) obj.destroyed = true;
		}

		/// <summary>Keeps the object's root (and so the object) through scene loads.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go == null) return;
			Transform t = go.transform;
			while (t.parent != null) t = t.parent;
			t.gameObject.keep = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keep;
		bool activeSelfValue = true;

		public GameObject(string name)
		{
			this.name = name;
			EngineHost.objects.Add(this);
			AddComponent<Transform>();
		}

		/// <summary>
		/// Any string is accepted as a tag here; Unity throws when the tag is not defined in the
		/// project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		public bool activeSelf => activeSelfValue;
		public bool activeInHierarchy => !destroyed && activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value) => activeSelfValue = value;

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			EngineHost.components.Add(c);
			if (c is MonoBehaviour mb && activeInHierarchy) EngineHost.Awake(mb);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		/// <summary>Self first, then the children depth-first; only active objects unless includeInactive.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(list, includeInactive);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

		void Collect<T>(List<T> list, bool includeInactive)
		{
			if (destroyed || !includeInactive && !activeInHierarchy) return;
			list.AddRange(components.OfType<T>());
			foreach (Transform child in transform.children) child.gameObject.Collect(list, includeInactive);
		}

		/// <summary>The first active object of that name, or null.</summary>
		public static GameObject Find(string name) => EngineHost.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

		/// <summary>The first active object with that tag, or null.</summary>
		public static GameObject FindGameObjectWithTag(string tag) => EngineHost.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

		internal void DestroyTree()
		{
			if (destroyed) return;
			foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyTree();
			transform.parent = null;
			destroyed = true;
			foreach (Component c in components) { c.destroyed = true; EngineHost.components.Remove(c); }
			EngineHost.objects.Remove(this);
		}
	}

	public class Component : Object
	{
		GameObject owner;

		public GameObject gameObject { get => owner; internal set => owner = value; }
		public Transform transform => owner?.transform;
		public string tag { get => owner.tag; set => owner.tag = value; }
		public override string name { get => owner != null ? owner.name : base.name; set { if (owner != null) owner.name = value; else base.name = value; } }

		public T GetComponent<T>() => owner.GetComponent<T>();
		public T[] GetComponents<T>() => owner.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => owner.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => owner.GetComponentsInChildren<T>(includeInactive);

		internal void DestroyComponent()
		{
			destroyed = true;
			owner?.components.Remove(this);
			EngineHost.components.Remove(this);
		}
	}

	/// <summary>Parent, children, position and scale (no rotation: the game does not rotate objects).</summary>
	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentValue;

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent
		{
			get => parentValue;
			set
			{
				parentValue?.children.Remove(this);
				parentValue = value;
				value?.children.Add(this);
			}
		}

		/// <summary>
		/// Setting the parent, directly or through SetParent, keeps localPosition in this stub, so
		/// the world position moves with the new parent. Unity keeps the world position for both.
		/// </summary>
		public void SetParent(Transform p) => parent = p;
		public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition);
			set
			{
				if (parent == null) { localPosition = value; return; }
				Vector3 s = parent.lossyScale, d = value - parent.position;
				localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
			}
		}
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;	}
}
