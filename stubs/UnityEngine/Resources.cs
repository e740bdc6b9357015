// Stands in for the Unity engine's Resources, TextAsset and JsonUtility: assets come from the
// Resources folder beside the program (.json as text, images as Sprite or Texture).
using System;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

		public static Object Load(string path, Type type)
		{
			var file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			Object asset = null;
			if (File.Exists(file + ".json"))
				asset = new TextAsset(File.ReadAllText(file + ".json"));
			else if (File.Exists(file + ".png") || File.Exists(file + ".jpg"))
				asset = type == typeof(Sprite) ? new Sprite() : new Texture();
			if (asset == null || !type.IsInstanceOfType(asset))
				return null;
			asset.name = Path.GetFileName(path);
			return asset;
		}
	}

	public class TextAsset : Object
	{
		public string text { get; }

		public TextAsset(string text) { this.text = text; }
	}

	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
	}
}
