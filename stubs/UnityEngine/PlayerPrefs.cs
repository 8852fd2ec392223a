// Stand-in for the engine's PlayerPrefs: kept in "PlayerPrefs.txt" under persistentDataPath, one "type<TAB>key<TAB>value" a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		internal static Dictionary<string, (char type, string value)> prefs;
		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
		static Dictionary<string, (char, string)> P
		{
			get
			{
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, (char, string)>();
				if (File.Exists(FilePath))
					foreach (string[] f in File.ReadAllLines(FilePath).Select(l => l.Split('\t')).Where(f => f.Length == 3))
						prefs[Uri.UnescapeDataString(f[1])] = (f[0][0], Uri.UnescapeDataString(f[2]));
				return prefs;
			}
		}
		static string Get(string key, char type) => P.TryGetValue(key, out var v) && v.Item1 == type ? v.Item2 : null;
		/// <summary>
		/// Every set writes the whole file at once in this stub, unlike Unity, which writes
		/// preferences to disk on Save or when the application quits.
		/// </summary>
		static void Set(string key, char type, string value) { P[key] = (type, value); Save(); }

		public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string s ? int.Parse(s) : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
		public static void SetInt(string key, int value) => Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
		public static void SetString(string key, string value) => Set(key, 's', value);
		public static void DeleteAll() { P.Clear(); Save(); }
		public static void Save() => File.WriteAllLines(FilePath, P.Select(kv => kv.Value.Item1 + "\t" + Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value.Item2 ?? "")));
	}
}
