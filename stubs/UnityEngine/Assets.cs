// Plain stand-in for the game engine (UnityEngine): assets (text, textures, sounds) and the Resources folder.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }

		public string text { get; private set; }
	}

	public class AudioClip : Object
	{
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) { return new AudioClip { name = name }; }
	}

	public class AudioSource : Behaviour
	{
		/// <summary>Every clip played, in order (for hosts).</summary>
		public static List<AudioClip> PlayedClips = new List<AudioClip>();

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayedClips.Add(clip); }
	}

	public class Texture : Object {}

	/// <summary>A texture held as pixels, row 0 at the bottom.</summary>
	public class Texture2D : Texture
	{
		Color[] _pixels;

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			_pixels = new Color[width * height];
		}

		public int width { get; private set; }
		public int height { get; private set; }

		public Color[] GetPixels() { return (Color[])_pixels.Clone(); }
		public void SetPixels(Color[] colors) { _pixels = (Color[])colors.Clone(); }

		public bool Resize(int width, int height)
		{
			this.width = width;
			this.height = height;
			_pixels = new Color[width * height];
			return true;
		}

		/// <summary>Reads the source area of the (blank, black) screen into the texture at (destX, destY).</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = destY; y < Math.Min(height, destY + (int)source.height); y++)
				for (int x = destX; x < Math.Min(width, destX + (int)source.width); x++)
					_pixels[y * width + x] = Color.black;
		}

		public void Apply() {}

		/// <summary>The texture as an RGBA PNG image.</summary>
		public byte[] EncodeToPNG()
		{
			MemoryStream data = new MemoryStream(), png = new MemoryStream();
			using (ZLibStream z = new ZLibStream(data, CompressionLevel.Fastest, true))
				for (int y = height - 1; y >= 0; y--)
				{
					z.WriteByte(0);
					for (int x = 0; x < width; x++)
					{
						Color c = _pixels[y * width + x];
						z.Write(new[] { Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a) });
					}
				}
			byte[] header = new byte[13];
			BinaryPrimitives.WriteInt32BigEndian(header, width);
			BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
			header[8] = 8;
			header[9] = 6;
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", data.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte Byte(float f) { return (byte)Math.Round(Mathf.Clamp01(f) * 255f); }

		static void Chunk(Stream png, string type, byte[] data)
		{
			byte[] chunk = new byte[data.Length + 12];
			BinaryPrimitives.WriteInt32BigEndian(chunk, data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, chunk, 4);
			data.CopyTo(chunk, 8);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < chunk.Length - 4; i++)
			{
				crc ^= chunk[i];
				for (int k = 0; k < 8; k++)
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			BinaryPrimitives.WriteUInt32BigEndian(chunk.AsSpan(chunk.Length - 4), ~crc);
			png.Write(chunk);
		}
	}

	/// <summary>Loads the data files shipped in the Resources folder beside the game's code (as TextAssets),
	/// or the objects a host registered; missing sounds are blank placeholders.</summary>
	public static class Resources
	{
		internal static Dictionary<string, Object> _registered = new Dictionary<string, Object>();

		/// <summary>Makes Load(path) return that object, as a prefab in the Resources folder would be (for hosts).</summary>
		public static void Register(string path, Object asset) { _registered[path] = asset; }

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object found;
			if (!_registered.TryGetValue(path, out found))
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path), folder = Path.GetDirectoryName(file);
				string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(file) + ".*") : new string[0];
				if (files.Length > 0)
					found = new TextAsset(File.ReadAllText(files[0]));
				else if (systemTypeInstance == typeof(AudioClip))
					found = new AudioClip();
				if (found is object)
					found.name = Path.GetFileName(path);
			}
			return systemTypeInstance.IsInstanceOfType(found) ? found : null;
		}

		public static void UnloadUnusedAssets() {}
	}
}
