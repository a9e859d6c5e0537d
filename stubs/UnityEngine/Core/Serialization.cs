// Stand-in for the Unity engine (UnityEngine): Unity's serialized-field rules, Instantiate's copy, and the loader's filling.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Serialization
	{
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, FieldInfo[]> s_Serialized = new Dictionary<Type, FieldInfo[]>();
		static readonly Dictionary<Type, FieldInfo[]> s_AllFields = new Dictionary<Type, FieldInfo[]>();
		internal const int FillDepth = 3;
		const int CopyDepth = 7;

		static bool IsCoreBase(Type t) => t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) || t == typeof(object) || t == typeof(ValueType);
		internal static bool IsEngineType(Type t) => t.Assembly == typeof(Object).Assembly;

		// Fields Unity would serialize: public or [SerializeField]; not static, const, readonly or [NonSerialized].
		internal static FieldInfo[] SerializedFields(Type type)
		{
			if (s_Serialized.TryGetValue(type, out var r)) return r;
			var list = new List<FieldInfo>();
			for (var t = type; t != null && !IsCoreBase(t); t = t.BaseType)
				foreach (var f in t.GetFields(Declared))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					if (!IsSerializableType(f.FieldType, true)) continue;
					list.Add(f);
				}
			r = list.ToArray();
			s_Serialized[type] = r;
			return r;
		}

		// Every instance field below the core base classes (engine component types are copied whole).
		static FieldInfo[] AllFields(Type type)
		{
			if (s_AllFields.TryGetValue(type, out var r)) return r;
			var list = new List<FieldInfo>();
			for (var t = type; t != null && !IsCoreBase(t); t = t.BaseType)
				foreach (var f in t.GetFields(Declared)) if (!f.IsLiteral) list.Add(f);
			r = list.ToArray();
			s_AllFields[type] = r;
			return r;
		}

		internal static bool IsSerializableType(Type t, bool allowCollections)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return allowCollections && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), false);
			if (t.IsGenericType) return allowCollections && t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializableType(t.GetGenericArguments()[0], false);
			if (t.IsPointer || t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) return false;
			if (t.Assembly == typeof(object).Assembly || (t.Namespace != null && t.Namespace.StartsWith("System"))) return false;
			if (IsEngineType(t)) return t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
			return t.IsDefined(typeof(SerializableAttribute), false);
		}

		static bool IsPlainClass(Type t) => !t.IsValueType && !t.IsArray && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !t.IsGenericType;

		internal static object NewInstance(Type t)
		{
			try { return Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
		}

		// ---- Instantiate: copy the serialized state, remapping references into the copied hierarchy ----
		internal static void CopyComponent(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src is Behaviour sb && dst is Behaviour db) db.m_Enabled = sb.m_Enabled;
			var type = src.GetType();
			if (IsEngineType(type))
			{
				foreach (var f in AllFields(type)) f.SetValue(dst, CopyLoose(f.GetValue(src), map));
				return;
			}
			foreach (var f in SerializedFields(type)) f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
		}

		static object Remap(Object o, Dictionary<Object, Object> map) => o is not null && map.TryGetValue(o, out var m) ? m : o;

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return Remap(o, map);
			var t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string) return v;
			if (v is Array a)
			{
				var na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return na;
			}
			if (v is IList list && t.IsGenericType)
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (var e in list) nl.Add(CopyValue(e, map, depth + 1));
				return nl;
			}
			if (!IsSerializableType(t, false)) return v;
			// In copies here, class values nested seven levels deep come out null, while Unity's
			// serializer goes to a depth of ten.
			if (depth >= CopyDepth) return t.IsValueType ? v : null;
			object n = t.IsValueType ? RuntimeHelpers.GetObjectValue(v) : NewInstance(t);
			var fields = SerializedFields(t);
			if (t.IsValueType && fields.Length == 0) return v;
			foreach (var f in fields) f.SetValue(n, CopyValue(f.GetValue(v), map, depth + 1));
			return n;
		}

		// Engine-side state: references remapped, collections copied, the rest as is.
		static object CopyLoose(object v, Dictionary<Object, Object> map)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return Remap(o, map);
				case Array a:
					var na = (Array)a.Clone();
					for (int i = 0; i < na.Length; i++) if (na.GetValue(i) is Object e) na.SetValue(Remap(e, map), i);
					return na;
				case IDictionary d when v.GetType().IsGenericType:
					var nd = (IDictionary)Activator.CreateInstance(v.GetType());
					foreach (DictionaryEntry kv in d) nd[kv.Key is Object k ? Remap(k, map) : kv.Key] = kv.Value is Object x ? Remap(x, map) : kv.Value;
					return nd;
				case IList l when v.GetType().IsGenericType:
					var nl = (IList)Activator.CreateInstance(v.GetType());
					foreach (var e in l) nl.Add(e is Object eo ? Remap(eo, map) : e);
					return nl;
				default: return v;
			}
		}

		// ---- the loader's filling of serialized fields left null ----
		// Fields a prefab stand-in keeps null (`ref` with no object), by the object holding them, while it loads.
		internal static readonly Dictionary<object, HashSet<string>> s_KeepNull = new Dictionary<object, HashSet<string>>(ReferenceEqualityComparer.Instance);
		internal static void KeepNull(object holder, string field)
		{
			if (!s_KeepNull.TryGetValue(holder, out var names)) s_KeepNull[holder] = names = new HashSet<string>();
			names.Add(field);
		}

		// Fills every component of the tree, including components added on the way.
		internal static void FillTree(GameObject root)
		{
			var done = new HashSet<Component>();
			for (int pass = 0; pass < 16; pass++)
			{
				var todo = new List<(Component, int)>();
				CollectUnfilled(root.m_Transform, 0, done, todo);
				if (todo.Count == 0) break;
				foreach (var (c, depth) in todo) { done.Add(c); FillComponent(c, depth); }
			}
		}

		static void CollectUnfilled(Transform t, int depth, HashSet<Component> done, List<(Component, int)> into)
		{
			foreach (var c in t.m_GameObject.m_Components)
				if (!done.Contains(c) && !(c is Transform)) into.Add((c, Math.Max(depth, c.m_FillDepth)));
			foreach (var ch in t.m_Children) CollectUnfilled(ch, depth, done, into);
		}

		internal static void FillComponent(Component c, int depth)
		{
			if (IsEngineType(c.GetType())) return;
			FillFields(c, c.m_GameObject, depth);
		}

		static void FillFields(object target, GameObject owner, int depth)
		{
			foreach (var f in SerializedFields(target.GetType()))
			{
				var v = f.GetValue(target);
				if (v == null)
				{
					if (s_KeepNull.TryGetValue(target, out var keep) && keep.Contains(f.Name)) continue;
					v = MakeDefault(f.FieldType, f.Name, owner, depth);
					if (v != null) f.SetValue(target, v);
				}
				else if (depth < FillDepth) FillInside(v, owner, depth + 1, f.Name);
			}
		}

		// Fields inside [Serializable] class values (and their arrays/lists) are filled the same way;
		// the i-th element of a list field `name` looks its objects up under the child name+i (made if
		// missing), so groups that share field names each get their own.
		static void FillInside(object v, GameObject owner, int depth, string name = null)
		{
			var t = v.GetType();
			if (v is Object || t.IsPrimitive || t.IsEnum || v is string) return;
			if (v is IList list)
			{
				Type et = t.IsArray ? t.GetElementType() : t.IsGenericType ? t.GetGenericArguments()[0] : null;
				if (et == null || !IsPlainClass(et) || !IsSerializableType(et, false)) return;
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i] == null) list[i] = NewInstance(et);
					// The element's objects sit under the child <field><i>, made only when it needs one.
					bool ownChild = name != null && (owner.m_Transform.m_Children.Exists(ch => ch.m_GameObject.name == name + i) || HasEmptyReference(list[i]));
					FillInside(list[i], ownChild ? (GameObject)ChildCarrying(owner, name + i, typeof(GameObject), depth, false) : owner, depth);
				}
				return;
			}
			if (IsPlainClass(t) && IsSerializableType(t, false) && depth <= FillDepth) FillFields(v, owner, depth);
		}

		static bool HasEmptyReference(object o)
		{
			foreach (var f in SerializedFields(o.GetType()))
			{
				var v = f.GetValue(o);
				if ((f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType)) && v == null) return true;
				if (IsPlainClass(f.FieldType) && IsSerializableType(f.FieldType, false) && (v == null || HasEmptyReference(v))) return true;
			}
			return false;
		}

		internal static object MakeDefault(Type t, string fieldName, GameObject owner, int depth)
		{
			if (t == typeof(string)) return "";
			if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
			// A null GameObject or component field is filled here with a child named after the
			// field, found or newly made, that carries that component. Unity never does this: a
			// missing reference stays null after loading.
			if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
			{
				// A field of an abstract type takes the component a descendant named after it carries.
				if (depth < FillDepth && !CanAdd(t) && typeof(Component).IsAssignableFrom(t))
					return FindDescendant(owner.m_Transform, fieldName)?.m_GameObject.GetComponent(t);
				if (depth >= FillDepth || !CanAdd(t)) return null;
				return ChildCarrying(owner, fieldName, t, depth + 1, true);
			}
			if (IsPlainClass(t) && IsSerializableType(t, false) && depth < FillDepth)
			{
				var o = NewInstance(t);
				FillFields(o, owner, depth + 1);
				return o;
			}
			return null;
		}

		internal static bool CanAdd(Type t) => t == typeof(GameObject) || t == typeof(Transform)
			|| (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour));

		// A descendant of owner named `name` (or a new blank child), carrying a component of type t.
		// Returns the GameObject, the Transform or the component, as t asks.
		internal static object ChildCarrying(GameObject owner, string name, Type t, int depth, bool searchDescendants)
		{
			var child = searchDescendants ? FindDescendant(owner.m_Transform, name) : null;
			if (child == null)
			{
				foreach (var ch in owner.m_Transform.m_Children) if (ch.m_GameObject.name == name) { child = ch; break; }
			}
			if (child == null)
			{
				var go = new GameObject(name, owner.m_IsAsset, true) { layer = owner.layer };
				go.m_Transform.Attach(owner.m_Transform);
				child = go.m_Transform;
			}
			if (t == typeof(GameObject)) return child.m_GameObject;
			if (t == typeof(Transform)) return child;
			var c = child.m_GameObject.GetComponent(t);
			if (c is null)
			{
				c = child.m_GameObject.AddInternal(t, false, true);
				if (c is not null) c.m_FillDepth = depth;
			}
			return c;
		}

		static Transform FindDescendant(Transform t, string name)
		{
			foreach (var c in t.m_Children)
			{
				if (c.m_GameObject.name == name) return c;
				var r = FindDescendant(c, name);
				if (r != null) return r;
			}
			return null;
		}
	}

	// Instantiate: clones an object; a GameObject with its whole hierarchy.
	internal static class Cloner
	{
		internal static Object Instantiate(Object original, Transform parent, bool worldStays, bool placed, Vector3 pos, Quaternion rot)
		{
			if (original is null || !original) throw new ArgumentException("The Object you want to instantiate is null.");
			if (parent is not null && !parent) parent = null;
			GameObject srcGo = original as GameObject ?? (original as Component)?.m_GameObject;
			if (srcGo is null)
			{
				var copy = original.CloneMemberwise();
				return copy;
			}
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<(Component, Component)>();
			var root = CloneTree(srcGo.m_Transform, map, pairs);
			root.name = srcGo.name + "(Clone)";
			var st = srcGo.m_Transform;
			var rt = root.m_Transform;
			rt.localScale = st.localScale;
			if (parent is not null) rt.Attach(parent);
			if (placed) { rt.position = pos; rt.rotation = rot; }
			else if (parent is null || worldStays) { rt.position = st.position; rt.rotation = st.rotation; }
			else { rt.localPosition = st.localPosition; rt.localRotation = st.localRotation; }
			foreach (var (s, d) in pairs) Serialization.CopyComponent(s, d, map);
			FinishBuilding(root);
			return original is GameObject ? root : map[original];
		}

		static GameObject CloneTree(Transform src, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
		{
			var sg = src.m_GameObject;
			var go = new GameObject(sg.name, false, true) { tag = sg.tag, layer = sg.layer };
			go.m_ActiveSelf = sg.m_ActiveSelf;
			map[sg] = go;
			var t = go.m_Transform;
			map[src] = t;
			t.localPosition = src.localPosition;
			t.localRotation = src.localRotation;
			t.localScale = src.localScale;
			foreach (var c in sg.m_Components)
			{
				if (c is Transform) continue;
				var nc = go.AddInternal(c.GetType(), false, false);
				if (nc is null) continue;
				map[c] = nc;
				pairs.Add((c, nc));
			}
			foreach (var ch in src.m_Children)
			{
				var cg = CloneTree(ch, map, pairs);
				cg.m_Transform.Attach(t);
			}
			return go;
		}

		// Ends the build of a tree: from now on it gets messages; Awake/OnEnable where active.
		internal static void FinishBuilding(GameObject root)
		{
			var tree = new List<GameObject>();
			GameObject.CollectTree(root.m_Transform, tree);
			foreach (var g in tree) g.m_Building = false;
			if (root.activeInHierarchy) Lifecycle.ActivationChanged(root, true);
		}
	}
}
