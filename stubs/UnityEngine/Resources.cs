// Stands in for Unity's engine: Resources.Load/LoadAll over the Resources folder copied beside the built program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
		static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

		internal static void ClearCache() => cache.Clear();

		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
		public static Object Load(string path, Type type)
		{
			string dir = Path.GetDirectoryName(Path.Combine(Root, path)), file = Path.GetFileName(path);
			if (!Directory.Exists(dir)) return null;
			foreach (string f in Sorted(Directory.GetFiles(dir)))
				if (Path.GetFileNameWithoutExtension(f) == file && Asset(f, type) is Object o) return o;
			return null;
		}

		public static Object[] LoadAll(string path) => LoadAll(path, typeof(Object));
		public static Object[] LoadAll(string path, Type type)
		{
			List<Object> list = new List<Object>();
			string dir = Path.Combine(Root, path);
			// A path that names a single file returns nothing here, since only folders are
			// searched, unlike Unity, which returns that asset.
			if (Directory.Exists(dir))
				foreach (string f in Sorted(Directory.GetFiles(dir, "*", SearchOption.AllDirectories)))
					if (Asset(f, type) is Object o) list.Add(o);
			return list.ToArray();
		}

		static string[] Sorted(string[] files)
		{
			Array.Sort(files, StringComparer.Ordinal);
			return files;
		}

		static Type Natural(string ext)
		{
			// Other extensions never load in this stub, while Unity loads more asset kinds, such
			// as .asset or .anim files.
			switch (ext.ToLowerInvariant())
			{
				case ".txt": case ".json": case ".bytes": case ".csv": case ".xml": return typeof(TextAsset);
				case ".wav": case ".mp3": case ".ogg": return typeof(AudioClip);
				case ".png": case ".jpg": case ".jpeg": return typeof(Texture2D);
				case ".prefab": return typeof(GameObject);
				case ".controller": return typeof(RuntimeAnimatorController);
				case ".mat": return typeof(Material);
				case ".ttf": case ".otf": case ".fontsettings": return typeof(Font);
				default: return null;
			}
		}

		// The asset the file gives as the asked type, or null when it cannot be one.
		static Object Asset(string file, Type asked)
		{
			Type natural = Natural(Path.GetExtension(file));
			if (natural == null) return null;
			Type type = asked.IsAssignableFrom(natural) ? natural : asked == typeof(Sprite) && natural == typeof(Texture2D) ? typeof(Sprite) : null;
			if (type == null) return null;
			if (cache.TryGetValue((file, type), out Object hit)) return hit;
			string name = Path.GetFileNameWithoutExtension(file);
			// Only text keeps the file's contents: prefabs come back as blank GameObjects and the
			// other kinds as new empty objects, unlike Unity, which loads what the asset holds.
			Object o;
			if (type == typeof(TextAsset))
			{
				byte[] data = File.ReadAllBytes(file);
				o = new TextAsset { data = data, content = new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF') };
			}
			else if (type == typeof(Sprite)) o = new Sprite { tex = (Texture2D)Asset(file, typeof(Texture2D)) };
			else if (type == typeof(GameObject)) o = new GameObject(name, true) { blank = true };
			else o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			cache[(file, type)] = o;
			return o;
		}
	}
}
