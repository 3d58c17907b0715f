// Stand-in for UnityEngine.PlayerPrefs: int/float/string settings kept in one JSON file (path from
// GAME_PLAYERPREFS, else a file in the temp folder), written on every change and on Save.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		sealed class Store
		{
			public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
		}

		static Store s_Store;
		static string s_Path;

		static string FilePath => Environment.GetEnvironmentVariable("GAME_PLAYERPREFS") is string p && p.Length > 0
			? p : Path.Combine(Path.GetTempPath(), "game-playerprefs.json");

		static Store Data
		{
			get
			{
				var path = FilePath;
				if (s_Store != null && s_Path == path) return s_Store;
				s_Path = path;
				s_Store = null;
				if (File.Exists(path))
				{
					try { s_Store = JsonSerializer.Deserialize<Store>(File.ReadAllText(path)); }
					catch (Exception e) { Debug.LogWarning("PlayerPrefs: unreadable file " + path + ": " + e.Message); }
				}
				s_Store ??= new Store();
				return s_Store;
			}
		}

		internal static void Forget() { s_Store = null; }

		static void Remove(string key)
		{
			var d = Data;
			d.Ints.Remove(key);
			d.Floats.Remove(key);
			d.Strings.Remove(key);
		}

		/// <summary>
		/// Unity keeps changes in memory until Save or quit. Each setter here rewrites the whole
		/// file instead, so every call costs a file write.
		/// </summary>
		public static void SetInt(string key, int value) { Remove(key); Data.Ints[key] = value; Save(); }
		public static void SetFloat(string key, float value) { Remove(key); Data.Floats[key] = value; Save(); }
		public static void SetString(string key, string value) { Remove(key); Data.Strings[key] = value ?? ""; Save(); }

		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => Data.Ints.TryGetValue(key, out var v) ? v : defaultValue;
		public static float GetFloat(string key) => GetFloat(key, 0f);
		public static float GetFloat(string key, float defaultValue) => Data.Floats.TryGetValue(key, out var v) ? v : defaultValue;
		public static string GetString(string key) => GetString(key, "");
		public static string GetString(string key, string defaultValue) => Data.Strings.TryGetValue(key, out var v) ? v : defaultValue;

		public static bool HasKey(string key)
		{
			var d = Data;
			return d.Ints.ContainsKey(key) || d.Floats.ContainsKey(key) || d.Strings.ContainsKey(key);
		}

		public static void DeleteKey(string key) { Remove(key); Save(); }
		public static void DeleteAll() { s_Store = new Store(); s_Path = FilePath; Save(); }

		public static void Save()
		{
			var d = Data;
			var dir = Path.GetDirectoryName(Path.GetFullPath(s_Path));
			if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
			File.WriteAllText(s_Path, JsonSerializer.Serialize(d));
		}
	}
}
