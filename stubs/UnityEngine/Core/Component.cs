// Stand-in for the Unity engine (UnityEngine): Component, Behaviour and MonoBehaviour (coroutines, Invoke).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;
		internal bool m_Awoken, m_Started, m_EnableCalled;
		internal int m_FillDepth; // how deep the loader's field filling made it

		// Not attached (made with `new`) or destroyed: equals null.
		internal override bool IsAlive => !m_Destroyed && m_GameObject is not null && !m_GameObject.m_Destroyed;
		internal override string GetName() => m_GameObject is null ? base.GetName() : m_GameObject.name;
		internal override void SetName(string value) { if (m_GameObject is null) base.SetName(value); else m_GameObject.name = value; }

		public GameObject gameObject => m_GameObject;
		public Transform transform => m_GameObject?.m_Transform;
		public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }
		public bool CompareTag(string tag) => m_GameObject.CompareTag(tag);

		public T GetComponent<T>() => m_GameObject.GetComponent<T>();
		public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
		public Component GetComponent(string type) => m_GameObject.GetComponent(type);
		public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
		public void GetComponents<T>(List<T> results) => m_GameObject.GetComponents(results);
		public Component[] GetComponents(Type type) => m_GameObject.GetComponents(type);
		public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) => m_GameObject.GetComponentInChildren<T>(includeInactive);
		public Component GetComponentInChildren(Type type) => m_GameObject.GetComponentInChildren(type, false);
		public Component GetComponentInChildren(Type type, bool includeInactive) => m_GameObject.GetComponentInChildren(type, includeInactive);
		public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
		public void GetComponentsInChildren<T>(List<T> results) => m_GameObject.GetComponentsInChildren(false, results);
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) => m_GameObject.GetComponentsInChildren(includeInactive, results);
		public Component[] GetComponentsInChildren(Type type) => m_GameObject.GetComponentsInChildren(type, false);
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) => m_GameObject.GetComponentsInChildren(type, includeInactive);
		public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
		public Component GetComponentInParent(Type type) => m_GameObject.GetComponentInParent(type);
		public T[] GetComponentsInParent<T>() => m_GameObject.GetComponentsInParent<T>(false);
		public T[] GetComponentsInParent<T>(bool includeInactive) => m_GameObject.GetComponentsInParent<T>(includeInactive);

		public void SendMessage(string methodName) => m_GameObject.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => m_GameObject.SendMessage(methodName, value);
		public void SendMessage(string methodName, SendMessageOptions options) => m_GameObject.SendMessage(methodName, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => m_GameObject.SendMessage(methodName, value, options);
		public void SendMessageUpwards(string methodName) => m_GameObject.SendMessageUpwards(methodName);
		public void SendMessageUpwards(string methodName, object value) => m_GameObject.SendMessageUpwards(methodName, value);
		public void SendMessageUpwards(string methodName, SendMessageOptions options) => m_GameObject.SendMessageUpwards(methodName, options);
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) => m_GameObject.SendMessageUpwards(methodName, value, options);
		public void BroadcastMessage(string methodName) => m_GameObject.BroadcastMessage(methodName);
		public void BroadcastMessage(string methodName, object parameter) => m_GameObject.BroadcastMessage(methodName, parameter);
		public void BroadcastMessage(string methodName, SendMessageOptions options) => m_GameObject.BroadcastMessage(methodName, options);
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) => m_GameObject.BroadcastMessage(methodName, parameter, options);

		// Unity 4 shortcuts.
		public Collider collider => GetComponent<Collider>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Animation animation => GetComponent<Animation>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Renderer renderer => GetComponent<Renderer>();
		public Camera camera => GetComponent<Camera>();
		public Light light => GetComponent<Light>();
		public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get => m_Enabled;
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (m_GameObject is null || m_Destroyed) return;
				if (value)
				{
					if (m_Awoken && m_GameObject.activeInHierarchy && !m_GameObject.m_Building) Lifecycle.CallOnEnable(this);
				}
				else Lifecycle.CallOnDisable(this);
			}
		}
		public bool isActiveAndEnabled => m_Enabled && m_GameObject is not null && m_GameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		public bool useGUILayout { get; set; } = true;

		public static void print(object message) => Debug.Log(message);

		// ---- coroutines ----
		public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Messages.FindCoroutineMethod(GetType(), methodName, value != null);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started: no such method on " + GetType().Name);
				return null;
			}
			if (!CanStartCoroutine()) return null;
			IEnumerator e;
			try { e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null); }
			catch (System.Reflection.TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex, this); return null; }
			return Coroutines.Start(this, e, methodName);
		}
		public Coroutine StartCoroutine_Auto(IEnumerator routine) => StartCoroutine(routine);
		internal bool CanStartCoroutine()
		{
			if (m_GameObject is not null && m_GameObject.activeInHierarchy && IsAlive) return true;
			Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
			return false;
		}
		public void StopCoroutine(string methodName) => Coroutines.Stop(this, c => c.m_Name == methodName);
		public void StopCoroutine(IEnumerator routine) { if (routine != null) Coroutines.Stop(this, c => c.m_Root == routine); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) Coroutines.Stop(this, c => c == routine); }
		public void StopAllCoroutines() => Coroutines.Stop(this, c => true);

		// ---- Invoke ----
		public void Invoke(string methodName, float time) => Invokes.Add(this, methodName, time, -1f);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Invokes.Add(this, methodName, time, repeatRate);
		public void CancelInvoke() => Invokes.Cancel(this, null);
		public void CancelInvoke(string methodName) => Invokes.Cancel(this, methodName);
		public bool IsInvoking() => Invokes.IsInvoking(this, null);
		public bool IsInvoking(string methodName) => Invokes.IsInvoking(this, methodName);
	}
}
