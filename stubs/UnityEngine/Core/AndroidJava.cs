// Stand-in for the Unity engine (UnityEngine): AndroidJavaClass/AndroidJavaObject, reaching C# stand-ins of Java classes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine.StandIn;

namespace UnityEngine
{
	public sealed class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message) { }
		public AndroidJavaException(string message, Exception inner) : base(message, inner) { }
	}

	// A Java object: here a C# object (or, for a class, a C# type) of a registered stand-in.
	public class AndroidJavaObject : IDisposable
	{
		internal readonly Type m_Type;
		internal readonly object m_Target;

		internal AndroidJavaObject(Type type, object target) { m_Type = type; m_Target = target; }
		public AndroidJavaObject(string className, params object[] args)
		{
			m_Type = JavaBridge.Resolve(className);
			args = JavaBridge.Unwrap(args);
			// Unity picks the Java constructor by a signature built from the argument types; here
			// the first C# constructor whose parameters accept the arguments (see TryArgs) is
			// used, so the overload chosen follows reflection order.
			foreach (var c in m_Type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (JavaBridge.TryArgs(c.GetParameters(), args, out var conv)) { m_Target = JavaBridge.Run(() => c.Invoke(conv)); return; }
			throw new AndroidJavaException("java.lang.NoSuchMethodError: no constructor of " + className + " takes " + args.Length + " arguments");
		}

		public void Call(string methodName, params object[] args) => JavaBridge.Invoke(m_Type, m_Target, methodName, args, false);
		public T Call<T>(string methodName, params object[] args) => JavaBridge.To<T>(JavaBridge.Invoke(m_Type, m_Target, methodName, args, false));
		public void CallStatic(string methodName, params object[] args) => JavaBridge.Invoke(m_Type, null, methodName, args, true);
		public T CallStatic<T>(string methodName, params object[] args) => JavaBridge.To<T>(JavaBridge.Invoke(m_Type, null, methodName, args, true));
		public T Get<T>(string fieldName) => JavaBridge.To<T>(JavaBridge.GetMember(m_Type, m_Target, fieldName, false));
		public T GetStatic<T>(string fieldName) => JavaBridge.To<T>(JavaBridge.GetMember(m_Type, null, fieldName, true));
		public void Set<T>(string fieldName, T val) => JavaBridge.SetMember(m_Type, m_Target, fieldName, val, false);
		public void SetStatic<T>(string fieldName, T val) => JavaBridge.SetMember(m_Type, null, fieldName, val, true);
		/// <summary>
		/// Does nothing here; in Unity, Dispose releases the underlying Java reference.
		/// </summary>
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(JavaBridge.Resolve(className), null) { }
	}
}

namespace UnityEngine.StandIn
{
	// Marks a C# class as the stand-in of the Java class of that name.
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class JavaClassAttribute : Attribute
	{
		public string Name { get; }
		public JavaClassAttribute(string javaClassName) { Name = javaClassName; }
	}

	public static class JavaBridge
	{
		static readonly Dictionary<string, Type> s_Classes = new Dictionary<string, Type>(StringComparer.Ordinal);
		const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic;

		// Registers every [JavaClass] type of the assembly.
		public static void Register(Assembly assembly)
		{
			foreach (var t in assembly.GetTypes())
				foreach (JavaClassAttribute a in t.GetCustomAttributes(typeof(JavaClassAttribute), false))
					s_Classes[a.Name] = t;
		}

		internal static Type Resolve(string className)
		{
			if (className != null && s_Classes.TryGetValue(className.Replace('/', '.'), out var t)) return t;
			throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
		}

		internal static object[] Unwrap(object[] args)
		{
			if (args == null) return new object[0];
			var r = new object[args.Length];
			for (int i = 0; i < args.Length; i++) r[i] = args[i] is AndroidJavaObject o ? (object)o.m_Target ?? o.m_Type : args[i];
			return r;
		}

		internal static bool TryArgs(ParameterInfo[] ps, object[] args, out object[] conv)
		{
			conv = null;
			if (ps.Length != args.Length) return false;
			var r = new object[args.Length];
			for (int i = 0; i < ps.Length; i++)
			{
				var pt = ps[i].ParameterType;
				var a = args[i];
				if (a == null) { if (pt.IsValueType) return false; continue; }
				if (pt.IsInstanceOfType(a)) { r[i] = a; continue; }
				if (!(a is IConvertible) || !(pt.IsPrimitive || pt == typeof(string))) return false;
				if (pt == typeof(string) != (a is string)) return false;
				// Unlike Unity, whose JNI signature follows each C# argument's type exactly,
				// numbers are converted to the parameter's primitive type here, so an int 3
				// matches a float parameter as 3f; a string and a non-string never convert into
				// each other.
				try { r[i] = Convert.ChangeType(a, pt, CultureInfo.InvariantCulture); }
				catch { return false; }
			}
			conv = r;
			return true;
		}

		internal static object Run(Func<object> f)
		{
			try { return f(); }
			catch (TargetInvocationException ex)
			{
				var inner = ex.InnerException ?? ex;
				throw new AndroidJavaException(inner.GetType().FullName + ": " + inner.Message, inner);
			}
		}

		internal static object Invoke(Type type, object target, string name, object[] args, bool isStatic)
		{
			args = Unwrap(args);
			var flags = Any | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
			for (var t = type; t != null; t = t.BaseType)
				foreach (var m in t.GetMethods(flags | BindingFlags.DeclaredOnly))
					if (m.Name == name && TryArgs(m.GetParameters(), args, out var conv))
					{
						if (!isStatic && target == null) throw new AndroidJavaException("java.lang.NullPointerException: " + name + " called on a class");
						return Run(() => m.Invoke(target, conv));
					}
			throw new AndroidJavaException("java.lang.NoSuchMethodError: no method " + name + " with " + args.Length + " arguments in " + type.FullName);
		}

		internal static object GetMember(Type type, object target, string name, bool isStatic)
		{
			var flags = Any | (isStatic ? BindingFlags.Static : BindingFlags.Instance) | BindingFlags.FlattenHierarchy;
			var f = type.GetField(name, flags);
			if (f != null) return f.GetValue(target);
			var p = type.GetProperty(name, flags);
			if (p != null) return Run(() => p.GetValue(target));
			throw new AndroidJavaException("java.lang.NoSuchFieldError: " + name + " in " + type.FullName);
		}

		internal static void SetMember(Type type, object target, string name, object value, bool isStatic)
		{
			var flags = Any | (isStatic ? BindingFlags.Static : BindingFlags.Instance) | BindingFlags.FlattenHierarchy;
			value = Unwrap(new[] { value })[0];
			var f = type.GetField(name, flags);
			if (f != null) { f.SetValue(target, value); return; }
			var p = type.GetProperty(name, flags);
			if (p != null) { Run(() => { p.SetValue(target, value); return null; }); return; }
			throw new AndroidJavaException("java.lang.NoSuchFieldError: " + name + " in " + type.FullName);
		}

		internal static T To<T>(object v)
		{
			if (typeof(T) == typeof(AndroidJavaObject)) return v == null ? default : (T)(object)new AndroidJavaObject(v.GetType(), v);
			if (v == null) return default;
			if (v is T t) return t;
			if (typeof(T) == typeof(string)) return (T)(object)v.ToString();
			return (T)Convert.ChangeType(v, typeof(T), CultureInfo.InvariantCulture);
		}
	}
}
