// Stand-in for the Unity engine (UnityEngine): messages by name (reflection, cached) and the object life cycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.StandIn;

namespace UnityEngine
{
	internal static class Messages
	{
		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string), MethodInfo[]> s_Cache = new Dictionary<(Type, string), MethodInfo[]>();

		// Instance methods of that name on the class and its bases (most derived first), up to 1 parameter.
		internal static MethodInfo[] Find(Type type, string name)
		{
			var key = (type, name);
			if (s_Cache.TryGetValue(key, out var r)) return r;
			var list = new List<MethodInfo>();
			if (name != "Reset")
				for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
					foreach (var m in t.GetMethods(Flags))
						if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1
							&& !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
							list.Add(m);
			r = list.ToArray();
			s_Cache[key] = r;
			return r;
		}

		// The engine's own messages (Awake, Update...) are only sent to parameterless methods.
		static readonly Dictionary<(Type, string), MethodInfo> s_NoArg = new Dictionary<(Type, string), MethodInfo>();
		internal static MethodInfo FindNoArg(Type type, string name)
		{
			var key = (type, name);
			if (s_NoArg.TryGetValue(key, out var r)) return r;
			foreach (var m in Find(type, name)) if (m.GetParameters().Length == 0) { r = m; break; }
			s_NoArg[key] = r;
			return r;
		}
		internal static void CallNoArg(Component c, string name)
		{
			var m = FindNoArg(c.GetType(), name);
			if (m != null) Invoke(c, m, null);
		}

		internal static MethodInfo FindCoroutineMethod(Type type, string name, bool hasArg)
		{
			MethodInfo best = null;
			foreach (var m in Find(type, name))
			{
				if (!typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) continue;
				int n = m.GetParameters().Length;
				if (n == (hasArg ? 1 : 0)) return m;
				best ??= m;
			}
			return best;
		}

		// Picks the overload for this argument: a 1-parameter method that takes it, else a 0-parameter one.
		static MethodInfo Pick(MethodInfo[] ms, object arg, out object[] args, out string problem)
		{
			args = null; problem = null;
			MethodInfo none = null, one = null;
			foreach (var m in ms)
			{
				var ps = m.GetParameters();
				if (ps.Length == 0) { none ??= m; continue; }
				if (arg != null && ps[0].ParameterType.IsInstanceOfType(arg)) { one ??= m; }
				else if (arg != null && TryConvert(arg, ps[0].ParameterType, out var conv)) { if (one == null) { one = m; arg = conv; } }
				else problem ??= arg == null
					? "Calling function " + m.Name + " with no parameters but the function requires 1."
					: "Calling function " + m.Name + " with a " + arg.GetType().Name + " but the function requires a " + ps[0].ParameterType.Name + ".";
			}
			if (one != null) { args = new[] { arg }; return one; }
			return none;
		}

		static bool TryConvert(object arg, Type to, out object result)
		{
			result = null;
			if (!(arg is IConvertible) || !(to.IsPrimitive || to == typeof(string) || to.IsEnum)) return false;
			try { result = to.IsEnum ? Enum.ToObject(to, arg) : Convert.ChangeType(arg, to, System.Globalization.CultureInfo.InvariantCulture); return true; }
			catch { return false; }
		}

		// Calls the method on one component. Returns false when it has no such method.
		internal static bool Call(Component c, string name, object arg)
		{
			var ms = Find(c.GetType(), name);
			if (ms.Length == 0) return false;
			var m = Pick(ms, arg, out var args, out var problem);
			if (m == null)
			{
				Debug.LogError("Failed to call function " + name + " of class " + c.GetType().Name + "\n" + problem);
				return true;
			}
			Invoke(c, m, args);
			return true;
		}

		internal static object Invoke(Component c, MethodInfo m, object[] args)
		{
			object result;
			try { result = m.Invoke(c, args); }
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex, c); return null; }
			if (result is IEnumerator e && c is MonoBehaviour mb && mb.IsAlive && mb.m_GameObject.activeInHierarchy)
				Coroutines.Start(mb, e, null);
			return result;
		}

		internal static void Send(GameObject go, string name, object arg, SendMessageOptions options)
			=> SendToAll(new List<GameObject> { go }, name, arg, options, go);

		internal static void SendToAll(List<GameObject> targets, string name, object arg, SendMessageOptions options, GameObject first = null)
		{
			bool received = false;
			foreach (var go in targets)
			{
				if (!go || !go.activeInHierarchy) continue;
				foreach (var c in go.m_Components.ToArray())
					if (c.IsAlive && Call(c, name, arg)) received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver! (" + (first ?? (targets.Count > 0 ? targets[0] : null))?.name + ")");
		}
	}

	// Awake / OnEnable / OnDisable / OnDestroy and activation changes.
	internal static class Lifecycle
	{
		static bool Silent(Component c) => c.m_GameObject is null || c.m_GameObject.m_IsAsset || c.m_GameObject.m_Building;

		internal static void AwakeAndEnable(Component c)
		{
			if (Silent(c) || !c.IsAlive) return;
			if (!c.m_Awoken)
			{
				c.m_Awoken = true;
				Messages.CallNoArg(c, "Awake");
			}
			if (c.IsAlive && c.m_GameObject.activeInHierarchy && (!(c is Behaviour b) || b.m_Enabled)) CallOnEnable(c);
		}

		internal static void CallOnEnable(Component c)
		{
			if (c.m_EnableCalled || !c.IsAlive) return;
			c.m_EnableCalled = true;
			Messages.CallNoArg(c, "OnEnable");
		}

		internal static void CallOnDisable(Component c)
		{
			if (!c.m_EnableCalled) return;
			c.m_EnableCalled = false;
			Messages.CallNoArg(c, "OnDisable");
		}

		// The object's activeInHierarchy became `active`: wake/enable or disable its subtree.
		internal static void ActivationChanged(GameObject go, bool active)
		{
			if (go.m_IsAsset || go.m_Building) return;
			if (active) Activate(go.m_Transform);
			else Deactivate(go.m_Transform);
		}

		static void Activate(Transform t)
		{
			var go = t.m_GameObject;
			if (!go.activeInHierarchy) return;
			foreach (var c in go.m_Components.ToArray())
			{
				if (!go.activeInHierarchy) return;
				AwakeAndEnable(c);
			}
			foreach (var ch in t.m_Children.ToArray()) if (ReferenceEquals(ch.m_Parent, t)) Activate(ch);
		}

		static void Deactivate(Transform t)
		{
			var go = t.m_GameObject;
			foreach (var c in go.m_Components.ToArray())
			{
				CallOnDisable(c);
				if (c is MonoBehaviour mb) mb.StopAllCoroutines();
			}
			foreach (var ch in t.m_Children.ToArray()) Deactivate(ch);
		}

		// Destroys now: OnDisable, then OnDestroy (where Awake ran), then the object is gone.
		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.m_Destroyed) return;
			if (obj is GameObject go) DestroyGameObject(go);
			else if (obj is Transform tr) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject '" + tr.name + "' instead.");
			else if (obj is Component c) DestroyComponent(c, true);
			else obj.m_Destroyed = true;
		}

		static void DestroyGameObject(GameObject go)
		{
			var tree = new List<GameObject>();
			GameObject.CollectTree(go.m_Transform, tree);
			if (go.activeInHierarchy) Deactivate(go.m_Transform);
			foreach (var g in tree)
				foreach (var c in g.m_Components.ToArray())
					if (c.m_Awoken && !c.m_Destroyed && !Silent(c)) { c.m_Awoken = false; Messages.CallNoArg(c, "OnDestroy"); }
			if (go.m_Destroyed) return;
			go.m_Transform.Attach(null);
			foreach (var g in tree)
			{
				foreach (var c in g.m_Components) { c.m_Destroyed = true; Forget(c); }
				g.m_Destroyed = true;
				Engine.Unregister(g);
			}
		}

		static void DestroyComponent(Component c, bool messages)
		{
			var go = c.m_GameObject;
			if (messages && go is not null)
			{
				CallOnDisable(c);
				if (c.m_Awoken && !Silent(c)) { c.m_Awoken = false; Messages.CallNoArg(c, "OnDestroy"); }
			}
			if (c.m_Destroyed) return;
			c.m_Destroyed = true;
			go?.m_Components.Remove(c);
			Forget(c);
		}

		static void Forget(Component c)
		{
			if (c is MonoBehaviour mb) { Coroutines.Stop(mb, x => true); Invokes.Cancel(mb, null); }
			Engine.Unregister(c);
		}
	}
}
