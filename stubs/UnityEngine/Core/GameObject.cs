// Stand-in for the Unity engine (UnityEngine): GameObject (activation, tags, components, Find, messages).
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool m_IsAsset;    // a loaded prefab: never in the scene, gets no messages
		internal bool m_Building;   // being built (Instantiate, prefab, scene object): no messages yet
		internal bool m_Persistent; // DontDestroyOnLoad
		string m_Tag = "Untagged";
		/// <summary>
		/// This stub accepts any value, unlike Unity, which logs an error for a layer outside 0 to
		/// 31 and does not set it.
		/// </summary>
		public int layer { get; set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false, false) { }
		public GameObject(string name, params Type[] components) : this(name)
		{
			if (components != null) foreach (var t in components) AddComponent(t);
		}
		internal GameObject(string name, bool asset, bool building)
		{
			this.name = name;
			m_IsAsset = asset;
			m_Building = building;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (!asset) Engine.Register(this);
		}

		internal override bool IsAlive => !m_Destroyed;
		public GameObject gameObject => this;
		public Transform transform => m_Transform;
		/// <summary>
		/// The setter accepts any string and turns null or empty into "Untagged", and CompareTag is
		/// a plain string comparison. Unity throws when setting a tag that is not defined in the
		/// Tag Manager, and it logs an error when comparing against one.
		/// </summary>
		public string tag { get => m_Tag; set => m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
		public bool CompareTag(string tag) => m_Tag == tag;

		// ---- activation ----
		public bool activeSelf => m_ActiveSelf;
		// Active along the parent chain, ignoring whether this is a prefab asset (used by searches).
		internal bool ActiveInTree => m_ActiveSelf && (m_Transform.m_Parent == null || m_Transform.m_Parent.m_GameObject.ActiveInTree);
		public bool activeInHierarchy => !m_IsAsset && !m_Destroyed && ActiveInTree;

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value || m_Destroyed) return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			bool now = activeInHierarchy;
			if (was != now) Lifecycle.ActivationChanged(this, now);
		}
		public void SetActiveRecursively(bool state)
		{
			bool was = activeInHierarchy;
			SetSelfRecursive(m_Transform, state);
			bool now = activeInHierarchy;
			if (was != now) Lifecycle.ActivationChanged(this, now);
			else if (now) Lifecycle.ActivationChanged(this, true); // children that were off come on
		}
		static void SetSelfRecursive(Transform t, bool state)
		{
			t.m_GameObject.m_ActiveSelf = state;
			foreach (var c in t.m_Children) SetSelfRecursive(c, state);
		}

		// ---- finding ----
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			var all = Engine.s_Objects;
			if (name.IndexOf('/') < 0)
			{
				for (int i = 0; i < all.Count; i++)
				{
					var go = all[i];
					if (!go.m_Destroyed && go.name == name && go.activeInHierarchy) return go;
				}
				return null;
			}
			bool rooted = name[0] == '/';
			string[] parts = name.Trim('/').Split('/');
			for (int pass = 0; pass < (rooted ? 1 : 2); pass++)
			{
				for (int i = 0; i < all.Count; i++)
				{
					var go = all[i];
					if (go.m_Destroyed || go.name != parts[0] || !go.activeInHierarchy) continue;
					if (pass == 0 && go.m_Transform.m_Parent != null) continue;
					Transform t = go.m_Transform;
					for (int p = 1; p < parts.Length && t != null; p++)
					{
						Transform next = null;
						foreach (var c in t.m_Children)
							if (c.m_GameObject.name == parts[p] && c.m_GameObject.m_ActiveSelf) { next = c; break; }
						t = next;
					}
					if (t != null) return t.m_GameObject;
				}
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
		/// <summary>
		/// If no object has the tag, or the tag is not defined, this stub returns null. Unity
		/// throws instead when the tag is not defined.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (var go in Engine.s_Objects)
				if (!go.m_Destroyed && go.m_Tag == tag && go.activeInHierarchy) return go;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var r = new List<GameObject>();
			foreach (var go in Engine.s_Objects)
				if (!go.m_Destroyed && go.m_Tag == tag && go.activeInHierarchy) r.Add(go);
			return r.ToArray();
		}

		// ---- components ----
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type componentType) => AddInternal(componentType, true, true);
		public Component AddComponent(string className)
		{
			var t = TypeFinder.Find(className);
			if (t == null) { Debug.LogError("AddComponent: class '" + className + "' not found"); return null; }
			return AddComponent(t);
		}

		internal Component AddInternal(Type type, bool messages, bool requirements)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type)) { Debug.LogError("AddComponent: not a component type: " + type); return null; }
			if (type == typeof(Transform)) return m_Transform;
			if (type.IsAbstract || type.IsInterface || type.ContainsGenericParameters)
			{
				Debug.LogError("AddComponent: cannot add abstract class '" + type.Name + "' to " + name);
				return null;
			}
			if (requirements)
			{
				foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
					foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
						if (req != null && req != type && GetComponent(req) is null)
							AddInternal(req, messages, true);
			}
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			if (!m_IsAsset) Engine.Register(c);
			if (messages && activeInHierarchy && !m_Building) Lifecycle.AwakeAndEnable(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (var c in m_Components) if (c is T t) return t;
			return default;
		}
		public Component GetComponent(Type type)
		{
			if (type == null) return null;
			foreach (var c in m_Components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component GetComponent(string type)
		{
			foreach (var c in m_Components) { var t = c.GetType(); if (t.Name == type || t.FullName == type) return c; }
			return null;
		}
		public T[] GetComponents<T>()
		{
			var r = new List<T>();
			GetComponents(r);
			return r.ToArray();
		}
		public void GetComponents<T>(List<T> results)
		{
			results.Clear();
			foreach (var c in m_Components) if (c is T t) results.Add(t);
		}
		public Component[] GetComponents(Type type)
		{
			var r = new List<Component>();
			foreach (var c in m_Components) if (type.IsInstanceOfType(c)) r.Add(c);
			return r.ToArray();
		}

		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			var c = GetComponentInChildren(typeof(T), includeInactive);
			return c is T t ? t : default;
		}
		public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);
		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			if (!includeInactive && !ActiveInTree) return null;
			return FindInChildren(m_Transform, type, includeInactive);
		}
		static Component FindInChildren(Transform t, Type type, bool includeInactive)
		{
			var go = t.m_GameObject;
			if (!includeInactive && !go.m_ActiveSelf) return null;
			foreach (var c in go.m_Components) if (type.IsInstanceOfType(c)) return c;
			foreach (var ch in t.m_Children)
			{
				var r = FindInChildren(ch, type, includeInactive);
				if (r is not null) return r;
			}
			return null;
		}
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var r = new List<T>();
			GetComponentsInChildren(includeInactive, r);
			return r.ToArray();
		}
		public void GetComponentsInChildren<T>(List<T> results) => GetComponentsInChildren(false, results);
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
		{
			results.Clear();
			var all = new List<Component>();
			if (includeInactive || ActiveInTree) CollectInChildren(m_Transform, typeof(T), includeInactive, all);
			foreach (var c in all) results.Add((T)(object)c);
		}
		public Component[] GetComponentsInChildren(Type type) => GetComponentsInChildren(type, false);
		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			var all = new List<Component>();
			if (includeInactive || ActiveInTree) CollectInChildren(m_Transform, type, includeInactive, all);
			return all.ToArray();
		}
		static void CollectInChildren(Transform t, Type type, bool includeInactive, List<Component> into)
		{
			var go = t.m_GameObject;
			if (!includeInactive && !go.m_ActiveSelf) return;
			foreach (var c in go.m_Components) if (type.IsInstanceOfType(c)) into.Add(c);
			foreach (var ch in t.m_Children) CollectInChildren(ch, type, includeInactive, into);
		}

		public T GetComponentInParent<T>()
		{
			var c = GetComponentInParent(typeof(T));
			return c is T t ? t : default;
		}
		public Component GetComponentInParent(Type type)
		{
			for (var t = m_Transform; t != null; t = t.m_Parent)
			{
				if (!t.m_GameObject.ActiveInTree) continue;
				foreach (var c in t.m_GameObject.m_Components) if (type.IsInstanceOfType(c)) return c;
			}
			return null;
		}
		public T[] GetComponentsInParent<T>() => GetComponentsInParent<T>(false);
		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			var r = new List<T>();
			for (var t = m_Transform; t != null; t = t.m_Parent)
			{
				if (!includeInactive && !t.m_GameObject.ActiveInTree) continue;
				foreach (var c in t.m_GameObject.m_Components) if (c is T x) r.Add(x);
			}
			return r.ToArray();
		}

		// ---- messages ----
		public void SendMessage(string methodName) => Messages.Send(this, methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => Messages.Send(this, methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => Messages.Send(this, methodName, null, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => Messages.Send(this, methodName, value, options);
		public void SendMessageUpwards(string methodName) => SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessageUpwards(string methodName, object value) => SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessageUpwards(string methodName, SendMessageOptions options) => SendMessageUpwards(methodName, null, options);
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			var targets = new List<GameObject>();
			for (var t = m_Transform; t != null; t = t.m_Parent) targets.Add(t.m_GameObject);
			Messages.SendToAll(targets, methodName, value, options);
		}
		public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void BroadcastMessage(string methodName, object parameter) => BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
		public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			var targets = new List<GameObject>();
			CollectTree(m_Transform, targets);
			Messages.SendToAll(targets, methodName, parameter, options);
		}
		internal static void CollectTree(Transform t, List<GameObject> into)
		{
			into.Add(t.m_GameObject);
			foreach (var c in t.m_Children) CollectTree(c, into);
		}

		// ---- Unity 4 shortcuts ----
		public Collider collider => GetComponent<Collider>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Animation animation => GetComponent<Animation>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Renderer renderer => GetComponent<Renderer>();
		public Camera camera => GetComponent<Camera>();
		public Light light => GetComponent<Light>();
		public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
	}
}
