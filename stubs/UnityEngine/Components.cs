// Stand-in for the Unity engine: built-in components and assets (Collider, Camera, Renderer, Material, Shader, Texture2D, Sprite, LayerMask).
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
	}
	public class BoxCollider : Collider { }
	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		public float depth, fieldOfView = 60f, orthographicSize = 5f;
		public bool orthographic;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0);
		public static Camera[] allCameras { get { return Object.FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray(); } }
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float h = orthographic ? orthographicSize : p.z * Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2), half = Screen.height / 2f;
			return transform.position + transform.rotation * new Vector3((p.x - Screen.width / 2f) / half * h, (p.y - half) / half * h, p.z);
		}
		/// <summary>
		/// The position argument is ignored, so the ray always starts at the camera and points
		/// along its forward axis; Unity casts the ray through the given screen point.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position) { return new Ray(transform.position, transform.rotation * new Vector3(0, 0, 1)); }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] mats = new Material[0];
		public Material material
		{
			// Unity's material getter hands back a per-renderer copy of the first shared material,
			// but this stub returns the stored one itself, and on a renderer with none it makes a
			// material with a null shader.
			get { if (mats.Length == 0) mats = new[] { new Material((Shader)null) }; return mats[0]; }
			set { mats = new[] { value }; }
		}
		public Material[] materials { get { return mats; } set { mats = value; } }
	}

	public class SpriteRenderer : Renderer { }

	public class Shader : Object
	{
	}

	public class Material : Object
	{
		public Shader shader;
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Color GetColor(string name) { return props.TryGetValue(name, out object v) ? (Color)v : Color.white; }
		public void SetColor(string name, Color value) { props[name] = value; }
		public float GetFloat(string name) { return props.TryGetValue(name, out object v) ? (float)v : 0f; }
		public void SetFloat(string name, float value) { props[name] = value; }
	}

	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureFormat { RGBA32 = 4 }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode = FilterMode.Bilinear;
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		public TextureFormat format;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true, false) { }
		/// <summary>
		/// The mipmap and linear arguments are ignored here, whereas Unity uses them to choose mip
		/// levels and colour space.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear)
		{
			this.width = width; this.height = height; this.format = format;
			pixels = new Color[width * height];
		}
		public Color GetPixel(int x, int y) { return pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)]; }
		public void SetPixels(Color[] colors) { SetPixels(0, 0, width, height, colors); }
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					if (x + i >= 0 && y + j >= 0 && x + i < width && y + j < height) pixels[(y + j) * width + x + i] = colors[j * blockWidth + i];
		}
		public void Apply() { }
		// nothing is drawn here, so the screen reads as opaque black
		public void ReadPixels(Rect source, int destX, int destY)
		{
			SetPixels(destX, destY, (int)source.width, (int)source.height, Enumerable.Repeat(Color.black, (int)source.width * (int)source.height).ToArray());
		}
		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < width; x++) { Color c = pixels[y * width + x]; raw.Write(new[] { To8(c.r), To8(c.g), To8(c.b), To8(c.a) }, 0, 4); }
			}
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var ihdr = new byte[13];
			BinaryPrimitives.WriteInt32BigEndian(ihdr, width); BinaryPrimitives.WriteInt32BigEndian(ihdr.AsSpan(4), height);
			ihdr[8] = 8; ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr); Chunk(png, "IDAT", z.ToArray()); Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static byte To8(float f) { return (byte)Mathf.RoundToInt(Mathf.Clamp01(f) * 255); }
		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			BinaryPrimitives.WriteInt32BigEndian(head, data.Length);
			System.Text.Encoding.ASCII.GetBytes(type, 0, 4, head, 4);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in head.Skip(4).Concat(data))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
			}
			s.Write(head, 0, 8); s.Write(data, 0, data.Length);
			byte[] tail = new byte[4];
			BinaryPrimitives.WriteUInt32BigEndian(tail, ~crc);
			s.Write(tail, 0, 4);
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		/// <summary>
		/// The pivot is ignored and not kept, unlike Unity, whose sprite stores it.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, name = texture == null ? "" : texture.name }; }
	}

	public struct LayerMask
	{
		static readonly List<string> layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		// layers named in the project settings get the next free number as they are first asked for
		public static int NameToLayer(string name)
		{
			if (!layers.Contains(name) && layers.Count < 32) layers.Add(name);
			return layers.IndexOf(name);
		}
	}
}
