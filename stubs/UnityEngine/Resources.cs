// Stand-in for the Unity engine: Resources.Load from a folder of plain files (Resources.Root), prefabs from the
// host's registry (Engine.Prefabs), and a blank 1x1 Texture2D for any texture that has no file.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; internal set; } = "";
		public byte[] bytes { get; internal set; } = new byte[0];
	}

	public static class Resources
	{
		public static string Root { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		internal static void ClearCache() => loaded.Clear();

		public static Object Load(string path) => Load(path, typeof(Object));
		/// <summary>A prefab registered under the path (or its last part); else a file &lt;path&gt;.txt, &lt;path&gt;.* or
		/// &lt;path&gt; as a TextAsset; else, when a texture may be wanted, a blank Texture2D named after the path's last part.
		/// The same path and kind give the same object each time.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			string last = path.Substring(path.LastIndexOf('/') + 1);
			Type type = systemTypeInstance ?? typeof(Object);
			if (type.IsAssignableFrom(typeof(GameObject)) && (Engine.Prefabs.TryGetValue(path, out var prefab) || Engine.Prefabs.TryGetValue(last, out prefab)) && prefab != null)
				return prefab;
			string key = type.FullName + ":" + path;
			if (loaded.TryGetValue(key, out var cached)) return cached;
			Object result = null;
			if (type.IsAssignableFrom(typeof(TextAsset)) && FindFile(path) is string file)
			{
				byte[] data = File.ReadAllBytes(file);
				result = new TextAsset { name = last, bytes = data, text = System.Text.Encoding.UTF8.GetString(data).TrimStart('\uFEFF') };
			}
			else if (type.IsAssignableFrom(typeof(Texture2D)))
				result = new Texture2D(1, 1) { name = last };
			return loaded[key] = result;
		}

		static string FindFile(string path)
		{
			string full = Path.Combine(Root, path);
			if (File.Exists(full + ".txt")) return full + ".txt";
			string folder = Path.GetDirectoryName(full);
			if (Directory.Exists(folder))
			{
				string[] matches = Directory.GetFiles(folder, Path.GetFileName(full) + ".*");
				if (matches.Length > 0) return matches[0];
			}
			return File.Exists(full) ? full : null;
		}
	}
}
