// Stand-in for the Unity engine (UnityEngine): Resources (text assets, prefab stand-ins, placeholders), TextAsset, AssetBundle.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>(StringComparer.Ordinal);

		static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (string.IsNullOrEmpty(path)) return null;
			var type = systemTypeInstance ?? typeof(Object);
			path = path.Replace('\\', '/').Trim('/');
			// Untyped: a prefab, a text asset, else art that is missing here (a blank texture).
			if (type == typeof(Object)) return LoadPrefab(path) ?? (Object)LoadText(path) ?? Placeholder(typeof(Texture2D), Path.GetFileName(path));
			if (type == typeof(GameObject)) return LoadPrefab(path);
			if (typeof(Component).IsAssignableFrom(type)) { var p = LoadPrefab(path); return p is null ? null : p.GetComponent(type); }
			if (type == typeof(TextAsset)) return LoadText(path);
			if (!typeof(Object).IsAssignableFrom(type)) return null;
			string key = type.FullName + "|" + path;
			if (s_Cache.TryGetValue(key, out var o)) return o;
			// A typed load of another asset type with no file behind it still returns a blank
			// instance, cached by type and path, unlike Unity, which returns null when nothing is
			// at the path.
			o = Placeholder(type, Path.GetFileName(path));
			if (o is not null) s_Cache[key] = o;
			return o;
		}

		/// <summary>
		/// The returned operation is already complete and nothing is unloaded, unlike Unity, which
		/// frees unused assets asynchronously.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }

		static GameObject LoadPrefab(string path)
		{
			string key = "prefab|" + path;
			if (s_Cache.TryGetValue(key, out var o)) return (GameObject)o;
			var file = FindFile(path, ".prefab");
			if (file == null) return null;
			var go = PrefabLoader.Load(file, Path.GetFileName(path));
			s_Cache[key] = go;
			return go;
		}

		static TextAsset LoadText(string path)
		{
			string key = "text|" + path;
			if (s_Cache.TryGetValue(key, out var o)) return (TextAsset)o;
			var file = FindFile(path, ".txt", ".json", ".xml", ".bytes", ".csv");
			if (file == null) return null;
			var t = new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
			s_Cache[key] = t;
			return t;
		}

		// <root>/<path><ext>, exactly or ignoring case.
		static string FindFile(string path, params string[] exts)
		{
			string root = Root;
			foreach (var ext in exts)
			{
				var f = Path.Combine(root, path + ext);
				if (File.Exists(f)) return f;
			}
			if (!Directory.Exists(root)) return null;
			string dir = root;
			var parts = path.Split('/');
			for (int i = 0; i < parts.Length - 1; i++)
			{
				string next = null;
				foreach (var d in Directory.GetDirectories(dir))
					if (string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase)) { next = d; break; }
				if (next == null) return null;
				dir = next;
			}
			foreach (var ext in exts)
				foreach (var f in Directory.GetFiles(dir))
					if (string.Equals(Path.GetFileName(f), parts[parts.Length - 1] + ext, StringComparison.OrdinalIgnoreCase)) return f;
			return null;
		}

		// A blank asset of that type (textures, sprites, audio clips, materials...).
		internal static Object Placeholder(Type t, string name)
		{
			if (t.IsAbstract && t.IsAssignableFrom(typeof(Texture2D))) t = typeof(Texture2D);
			if (t.IsAbstract || t.IsInterface || t == typeof(Object)) return null;
			Object o;
			try { o = (Object)Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { o = Object.CreateUninitialized(t); }
			o.name = name;
			return o;
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] m_Bytes;
		string m_Text;
		public TextAsset() : this("") { }
		public TextAsset(string text) { m_Text = text ?? ""; m_Bytes = Encoding.UTF8.GetBytes(m_Text); }
		internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
		public byte[] bytes => m_Bytes;
		public string text
		{
			get
			{
				if (m_Text == null)
				{
					using var r = new StreamReader(new MemoryStream(m_Bytes), Encoding.UTF8, true);
					m_Text = r.ReadToEnd();
				}
				return m_Text;
			}
		}
		public override string ToString() => text;
	}

	// An asset bundle stand-in: its assets are looked up by name in Resources.
	public class AssetBundle : Object
	{
		/// <summary>
		/// Names are looked up in Resources here, not in the bundle's own contents as in Unity.
		/// </summary>
		public Object Load(string name) => Resources.Load(name);
		public Object Load(string name, Type type) => Resources.Load(name, type);
		public Object LoadAsset(string name) => Resources.Load(name);
		public Object LoadAsset(string name, Type type) => Resources.Load(name, type);
		public T LoadAsset<T>(string name) where T : Object => Resources.Load<T>(name);
		/// <summary>
		/// Nothing is unloaded here, unlike Unity, which frees the bundle.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { }
	}
}
