// Stand-in for the engine's PlayerPrefs: kept in a text file (env GAME_PREFS, default PlayerPrefs.txt), one "key<TAB>type<TAB>value" line each, written on every Set.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, (string type, string value)> prefs;

		static string FilePath => Environment.GetEnvironmentVariable("GAME_PREFS") is string p && p != "" ? p : "PlayerPrefs.txt";

		static Dictionary<string, (string type, string value)> Prefs
		{
			get
			{
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, (string, string)>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						string[] f = line.Split('\t');
						if (f.Length == 3) prefs[Unescape(f[0])] = (f[1], Unescape(f[2]));
					}
				return prefs;
			}
		}

		static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}

		static void Set(string key, string type, string value)
		{
			Prefs[key] = (type, value);
			File.WriteAllLines(FilePath, prefs.Select(kv => Escape(kv.Key) + "\t" + kv.Value.type + "\t" + Escape(kv.Value.value)));
		}

		/// <summary>The stored int, or defaultValue when the key is missing or holds another type.</summary>
		public static int GetInt(string key, int defaultValue = 0) =>
			Prefs.TryGetValue(key, out var v) && v.type == "int" && int.TryParse(v.value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;

		public static void SetInt(string key, int value) => Set(key, "int", value.ToString(CultureInfo.InvariantCulture));

		public static string GetString(string key, string defaultValue = "") =>
			Prefs.TryGetValue(key, out var v) && v.type == "string" ? v.value : defaultValue;

		public static void SetString(string key, string value) => Set(key, "string", value ?? "");

		public static bool HasKey(string key) => Prefs.ContainsKey(key);

		/// <summary>
		/// Save does nothing in this stub because every Set already rewrites the whole file. Unity
		/// instead keeps changes in memory and writes them to disk on Save or when the application
		/// quits.
		/// </summary>
		public static void Save() { }

		// For EngineHost.Reset: forget the prefs in memory and delete the file.
		internal static void Clear()
		{
			prefs = null;
			if (File.Exists(FilePath)) File.Delete(FilePath);
		}
	}
}
