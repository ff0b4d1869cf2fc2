// Stand-in for the engine's Resources folder and TextAsset: reads <EngineHost.ResourcesPath>/<path>.png or .txt.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset(string name, string text)
		{
			this.name = name;
			this.text = text;
		}

		public string text { get; }
		public override string ToString() => text;
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

		/// <summary>A Texture2D from path.png, else a TextAsset from path.txt; null when there is no such file.</summary>
		public static Object Load(string path) => Load(path, typeof(Object));

		/// <summary>As Load(path), and a Sprite over the image when a Sprite is asked for; null when the type does not match.</summary>
		public static Object Load(string path, Type type)
		{
			string file = Path.Combine(EngineHost.ResourcesPath, path);
			bool sprite = type == typeof(Sprite);
			string key = file + (sprite ? "#sprite" : "");
			if (!cache.TryGetValue(key, out Object found))
			{
				string name = Path.GetFileName(path);
				if (File.Exists(file + ".png") && (sprite || type.IsAssignableFrom(typeof(Texture2D))))
				{
					var tex = sprite ? Load(path, typeof(Texture2D)) as Texture2D : new Texture2D(1, 1) { name = name };
					if (tex == null || !sprite && !tex.LoadImage(File.ReadAllBytes(file + ".png"))) return null;
					found = sprite ? new Sprite { name = name, texture = tex } : tex;
				}
				else if (File.Exists(file + ".txt") && type.IsAssignableFrom(typeof(TextAsset)))
					found = new TextAsset(name, File.ReadAllText(file + ".txt"));
				else return null;
				cache[key] = found;
			}
			return found;
		}

		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
	}
}
