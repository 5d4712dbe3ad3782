// Stands in for Unity's PlayerPrefs: int and string values by key, kept in the file
// PlayerPrefs.json under Application.persistentDataPath. The file is read on first use and read
// again whenever that path changes; it is written on every change and on Save. Leaves out the
// platform stores (registry, plist, shared preferences).
// Like the rest of the Unity stand-in, it leaves out drawing, physics and sound.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static readonly object gate = new object();
		static Store store;
		static string loadedFrom;

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
		}

		// Loads the file of the current persistent path if it is not the one loaded.
		static Store Current()
		{
			string file = FilePath;
			if (store == null || loadedFrom != file)
			{
				store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : new Store();
				loadedFrom = file;
			}
			return store;
		}

		static void Write()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(loadedFrom));
			string temp = loadedFrom + ".tmp";
			File.WriteAllText(temp, JsonSerializer.Serialize(store));
			File.Move(temp, loadedFrom, true);
		}

		// A key holds one type: setting it drops the value it had under another type.
		static void Remove(Store s, string key)
		{
			s.ints.Remove(key);
			s.strings.Remove(key);
		}

		public static void SetInt(string key, int value)
		{
			lock (gate) { Store s = Current(); Remove(s, key); s.ints[key] = value; Write(); }
		}

		public static void SetString(string key, string value)
		{
			lock (gate) { Store s = Current(); Remove(s, key); s.strings[key] = value; Write(); }
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			lock (gate) { int v; return Current().ints.TryGetValue(key, out v) ? v : defaultValue; }
		}

		public static string GetString(string key, string defaultValue = "")
		{
			lock (gate) { string v; return Current().strings.TryGetValue(key, out v) ? v : defaultValue; }
		}

		public static bool HasKey(string key)
		{
			lock (gate)
			{
				Store s = Current();
				return s.ints.ContainsKey(key) || s.strings.ContainsKey(key);
			}
		}

		public static void Save()
		{
			lock (gate) { Current(); Write(); }
		}
	}
}
