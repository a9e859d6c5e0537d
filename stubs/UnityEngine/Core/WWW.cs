// Stand-in for the Unity engine (UnityEngine): WWW, WWWForm and Caching, answered from a local folder, never the network.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	// A request answers from $WWW_LOCAL_ROOT/<host>/<path> and is done on the next frame; without that
	// folder or file it is done with an error, as on a phone with no network.
	public class WWW : IDisposable
	{
		readonly int m_Frame;
		readonly byte[] m_Bytes;
		string m_Error;
		Texture2D m_Texture;

		public WWW(string url) : this(url, (byte[])null, null) { }
		public WWW(string url, WWWForm form) : this(url, form?.data, form?.headers) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			m_Frame = Time.frameCount;
			string root = Environment.GetEnvironmentVariable("WWW_LOCAL_ROOT");
			string file = null;
			if (!string.IsNullOrEmpty(root) && Uri.TryCreate(url, UriKind.Absolute, out var uri) && !string.IsNullOrEmpty(uri.Host))
				file = Path.Combine(root, uri.Host, Uri.UnescapeDataString(uri.AbsolutePath).TrimStart('/'));
			if (string.IsNullOrEmpty(root) || file == null) m_Error = "Couldn't resolve host name";
			else if (!File.Exists(file)) m_Error = "404 Not Found";
			else m_Bytes = File.ReadAllBytes(file);
		}

		public string url { get; }
		public bool isDone => Time.frameCount > m_Frame;
		public float progress => isDone ? 1f : 0f;
		public string error => isDone ? m_Error : null;
		public byte[] bytes => isDone && m_Bytes != null ? m_Bytes : new byte[0];
		public string text => isDone && m_Bytes != null ? Encoding.UTF8.GetString(m_Bytes) : "";
		/// <summary>
		/// Gives a placeholder texture whatever bytes were loaded, while Unity decodes the
		/// downloaded image.
		/// </summary>
		public Texture2D texture => m_Texture ??= (Texture2D)Resources.Placeholder(typeof(Texture2D), "www");
		public AssetBundle assetBundle => isDone && m_Error == null ? new AssetBundle { name = Path.GetFileNameWithoutExtension(url) } : null;
		public void Dispose() { }

		public static WWW LoadFromCacheOrDownload(string url, int version) => LoadFromCacheOrDownload(url, version, 0u);
		/// <summary>
		/// This stub ignores crc, while Unity checks the downloaded bundle against it when it is
		/// non-zero.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc)
		{
			var w = new WWW(url);
			if (Caching.IsVersionCached(url, version)) w.m_Error = null; // from the cache, no network needed
			else if (w.m_Error == null) File.AppendAllText(Caching.CacheFile, url + "|" + version + "\n");
			return w;
		}
	}

	public class WWWForm
	{
		readonly List<(string Name, byte[] Data)> m_Fields = new List<(string, byte[])>();
		public Dictionary<string, string> headers { get; } = new Dictionary<string, string> { ["Content-Type"] = "application/x-www-form-urlencoded" };
		public void AddField(string fieldName, string value) => m_Fields.Add((fieldName, Encoding.UTF8.GetBytes(value ?? "")));
		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
		public void AddBinaryData(string fieldName, byte[] contents) => m_Fields.Add((fieldName, contents ?? new byte[0]));
		/// <summary>
		/// This stub drops fileName and mimeType and keeps binary fields in the url-encoded body,
		/// while Unity switches the form to multipart/form-data once binary data is added.
		/// </summary>
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) => AddBinaryData(fieldName, contents);
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) => AddBinaryData(fieldName, contents);
		public byte[] data
		{
			get
			{
				var sb = new StringBuilder();
				foreach (var (n, d) in m_Fields)
				{
					if (sb.Length > 0) sb.Append('&');
					sb.Append(Uri.EscapeDataString(n)).Append('=').Append(Uri.EscapeDataString(Encoding.UTF8.GetString(d)));
				}
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}
	}

	// Asset bundles "downloaded" count as cached, kept (one "url|version" a line) under
	// Application.persistentDataPath, so they stay cached after a restart.
	public static class Caching
	{
		internal static string CacheFile => Path.Combine(Application.persistentDataPath, "Caching.txt");
		public static bool IsVersionCached(string url, int version)
			=> File.Exists(CacheFile) && Array.IndexOf(File.ReadAllLines(CacheFile), url + "|" + version) >= 0;
		public static bool CleanCache() { File.Delete(CacheFile); return true; }
	}
}
