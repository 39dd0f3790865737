// Stand-in for the Unity engine: Resources and TextAsset, read from the resources folder the runner names; a missing asset is a blank placeholder.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		byte[] data;
		public TextAsset(byte[] data) { this.data = data; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
		public byte[] bytes { get { return data; } }
	}

	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		internal static void Clear() { cache.Clear(); }

		public static Object Load(string path)
		{
			if (!cache.TryGetValue(path, out Object o) || o == null)
			{
				string file = FindFile(EngineLoop.resources, path);
				cache[path] = o = Make(path, typeof(Object), file == null ? null : File.ReadAllBytes(file), file);
			}
			return o;
		}

		/// <summary>
		/// Loads at once and returns a finished request, where Unity loads in the background over
		/// later frames.
		/// </summary>
		public static ResourceRequest LoadAsync(string path) { return new ResourceRequest { asset = Load(path), progress = 1f, isDone = true }; }

		public static AsyncOperation UnloadUnusedAssets()
		{
			// Frees nothing and returns a finished operation, where Unity unloads assets that are
			// no longer referenced.
			return new AsyncOperation { isDone = true, progress = 1f };
		}

		internal static string FindFile(string folder, string path)
		{
			if (string.IsNullOrEmpty(folder)) return null;
			string dir = Path.GetDirectoryName(Path.Combine(folder, path)), name = Path.GetFileName(path);
			if (!Directory.Exists(dir)) return null;
			return Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name || Path.GetFileName(f) == name);
		}

		// a file gives a TextAsset, or a blank texture of the image's size; anything missing is a blank object named after the path
		internal static Object Make(string path, Type type, byte[] data, string file)
		{
			string name = Path.GetFileName(path);
			bool image = file != null && (file.EndsWith(".png") || file.EndsWith(".jpg"));
			if (data != null && !image && (type == typeof(Object) || type == typeof(TextAsset))) return new TextAsset(data) { name = name };
			if (type == typeof(Texture) || type == typeof(Texture2D) || image && type == typeof(Object))
			{
				bool png = data != null && data.Length > 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
				return png ? new Texture2D(BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20))) { name = name }
					: new Texture2D(2, 2) { name = name };
			}
			if (type == typeof(Object))
			{
				Engine.makingAsset = true;
				var go = new GameObject(name) { placeholder = true };
				Engine.makingAsset = false;
				return go;
			}
			if (type == typeof(TextAsset)) return new TextAsset(new byte[0]) { name = name };
			if (type == typeof(Material)) return new Material((Shader)null) { name = name };
			Object o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}
	}
}
