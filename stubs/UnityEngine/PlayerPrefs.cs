// Stands in for the Unity engine's PlayerPrefs: integers kept in a JSON file, the path in the
// environment variable PLAYERPREFS or else playerprefs.json in the working folder. Save writes it.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, int> cache;

		static string Location => System.Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.json";

		// Loaded on first use, and again after Reset.
		static Dictionary<string, int> Values => cache ??= File.Exists(Location)
			? JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(Location))
			: new Dictionary<string, int>();

		public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var value) ? value : defaultValue;
		public static void SetInt(string key, int value) => Values[key] = value;
		public static void Save() => File.WriteAllText(Location, JsonSerializer.Serialize(Values));

		internal static void Reset() => cache = null;
	}
}
