// Stand-in for the Unity engine (UnityEngine): Object (identity, Unity's null semantics, Destroy, Instantiate, Find).
using System;
using System.Runtime.CompilerServices;
using UnityEngine.StandIn;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

	public class Object
	{
		static int s_NextId;
		int m_InstanceID;
		string m_Name = "";
		internal bool m_Destroyed;

		public Object() { m_InstanceID = ++s_NextId; }

		// Objects made without their constructor (placeholders of types lacking a parameterless one).
		internal static Object CreateUninitialized(Type t)
		{
			var o = (Object)RuntimeHelpers.GetUninitializedObject(t);
			o.m_InstanceID = ++s_NextId;
			o.m_Name = "";
			return o;
		}

		public string name { get => GetName(); set => SetName(value); }
		internal virtual string GetName() => m_Name;
		internal virtual void SetName(string value) => m_Name = value ?? "";
		public HideFlags hideFlags { get; set; }
		public int GetInstanceID() => m_InstanceID;

		// A destroyed object, or a component never attached to a GameObject, "equals null" as in Unity.
		internal virtual bool IsAlive => !m_Destroyed;

		public static implicit operator bool(Object o) => o is not null && o.IsAlive;

		public static bool operator ==(Object x, Object y)
		{
			bool xr = x is null, yr = y is null;
			if (xr && yr) return true;
			if (yr) return !x.IsAlive;
			if (xr) return !y.IsAlive;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) => !(x == y);
		public override bool Equals(object other)
		{
			if (other != null && !(other is Object)) return false;
			return this == (Object)other;
		}
		public override int GetHashCode() => m_InstanceID;
		public override string ToString() => name + " (" + GetType().FullName + ")";

		internal Object CloneMemberwise()
		{
			var c = (Object)MemberwiseClone();
			c.m_InstanceID = ++s_NextId;
			c.m_Destroyed = false;
			c.m_Name = m_Name + "(Clone)";
			return c;
		}

		// ---- destroying ----
		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t)
		{
			if (obj is null || obj.m_Destroyed || IsAssetPart(obj)) return;
			Engine.QueueDestroy(obj, t);
		}
		// Parts of a loaded prefab are assets: Unity refuses to destroy them.
		static bool IsAssetPart(Object obj)
		{
			var go = obj as GameObject ?? (obj as Component)?.m_GameObject;
			if (go is null || !go.m_IsAsset) return false;
			Debug.LogError("Destroying assets is not permitted to avoid data loss: " + obj.name);
			return true;
		}
		public static void DestroyImmediate(Object obj) => DestroyImmediate(obj, false);
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (obj is null || obj.m_Destroyed || (!allowDestroyingAssets && IsAssetPart(obj))) return;
			Lifecycle.DestroyNow(obj);
		}
		// Unity 4's name for Destroy.
		public static void DestroyObject(Object obj) => Destroy(obj, 0f);
		public static void DestroyObject(Object obj, float t) => Destroy(obj, t);

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// Unity acts only on root objects and warns for a child; this stub instead marks the
			// root above any object it is given, with no warning.
			if (go is null) return;
			go.transform.root.gameObject.m_Persistent = true; // the whole root it hangs under is kept
		}

		// ---- instantiating ----
		public static Object Instantiate(Object original) => Cloner.Instantiate(original, null, true, false, default, default);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Instantiate(original, null, true, true, position, rotation);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Cloner.Instantiate(original, parent, true, true, position, rotation);
		public static Object Instantiate(Object original, Transform parent) => Cloner.Instantiate(original, parent, false, false, default, default);
		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Cloner.Instantiate(original, parent, instantiateInWorldSpace, false, default, default);
		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Instantiate((Object)original, position, rotation, parent);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Instantiate((Object)original, parent, worldPositionStays);

		// ---- finding ----
		public static Object FindObjectOfType(Type type)
		{
			foreach (var o in Engine.LiveObjectsOfType(type)) return o;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object[] FindObjectsOfType(Type type) => Engine.LiveObjectsOfType(type).ToArray();
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var list = Engine.LiveObjectsOfType(typeof(T));
			var arr = new T[list.Count];
			for (int i = 0; i < arr.Length; i++) arr[i] = (T)list[i];
			return arr;
		}
	}
}
