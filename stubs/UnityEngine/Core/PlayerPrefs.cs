// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in a file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed class PlayerPrefsException : Exception { public PlayerPrefsException(string error) : base(error) { } }

	// File format: one entry a line, "<i|f|s>\t<key>\t<value>", with \\ \t \n \r escaped.
	public static class PlayerPrefs
	{
		static Dictionary<string, (char Type, string Value)> s_Data;
		static string s_File;

		static Dictionary<string, (char Type, string Value)> Data
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
				if (s_Data != null && s_File == file) return s_Data;
				s_File = file;
				s_Data = new Dictionary<string, (char, string)>(StringComparer.Ordinal);
				if (File.Exists(file))
					foreach (var line in File.ReadAllLines(file, Encoding.UTF8))
					{
						var parts = line.Split('\t');
						if (parts.Length == 3 && parts[0].Length == 1) s_Data[Unescape(parts[1])] = (parts[0][0], Unescape(parts[2]));
					}
				return s_Data;
			}
		}

		static void Put(string key, char type, string value)
		{
			if (key == null) throw new ArgumentNullException(nameof(key));
			Data[key] = (type, value);
			// Every change rewrites the whole file at once, whereas Unity keeps changes in memory
			// until Save or quit.
			Write();
		}

		static void Write()
		{
			var sb = new StringBuilder();
			foreach (var kv in s_Data) sb.Append(kv.Value.Type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value.Value)).Append('\n');
			string tmp = s_File + ".tmp";
			File.WriteAllText(tmp, sb.ToString(), new UTF8Encoding(false));
			File.Move(tmp, s_File, true);
		}

		static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		static string Unescape(string s)
		{
			if (s.IndexOf('\\') < 0) return s;
			var sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else sb.Append(c);
			}
			return sb.ToString();
		}

		public static void SetInt(string key, int value) => Put(key, 'i', value.ToString(CultureInfo.InvariantCulture));
		public static void SetFloat(string key, float value) => Put(key, 'f', value.ToString("R", CultureInfo.InvariantCulture));
		public static void SetString(string key, string value) => Put(key, 's', value ?? "");

		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue)
			=> key != null && Data.TryGetValue(key, out var v) && v.Type == 'i' && int.TryParse(v.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int r) ? r : defaultValue;
		public static float GetFloat(string key) => GetFloat(key, 0f);
		public static float GetFloat(string key, float defaultValue)
			=> key != null && Data.TryGetValue(key, out var v) && v.Type == 'f' && float.TryParse(v.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float r) ? r : defaultValue;
		public static string GetString(string key) => GetString(key, "");
		public static string GetString(string key, string defaultValue)
			=> key != null && Data.TryGetValue(key, out var v) && v.Type == 's' ? v.Value : defaultValue;

		public static bool HasKey(string key) => key != null && Data.ContainsKey(key);
		public static void DeleteKey(string key) { if (key != null && Data.Remove(key)) Write(); }
		public static void DeleteAll() { Data.Clear(); Write(); }
		public static void Save() { } // every change is already written
	}
}
