// Stand-in for UnityEngine textures (Texture, Texture2D, RenderTexture), Sprite and Rect: blank opaque white images of a given size.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public enum TextureFormat { ARGB32 = 5, RGBA32 = 4 }

	public class Texture : Object
	{
		public int width { get; protected set; } = 256;
		public int height { get; protected set; } = 256;
	}

	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			this.width = width;
			this.height = height;
		}

		internal Texture2D()
		{
		}

		/// <summary>
		/// Every pixel reads as white here, and ReadPixels and Apply below do nothing, unlike
		/// Unity, which reads and uploads real pixel data.
		/// </summary>
		public Color GetPixel(int x, int y) => Color.white;

		public void ReadPixels(Rect source, int destX, int destY)
		{
		}

		public void Apply()
		{
		}

		/// <summary>
		/// Only the width and height are read from a PNG or JPEG header and no pixels are decoded,
		/// so the texture stays blank, unlike Unity, which decodes the image.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			if (data.Length > 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				this.width = Int(data, 16, 4);
				this.height = Int(data, 20, 4);
				return true;
			}
			for (var i = 2; data.Length > 1 && data[0] == 0xFF && data[1] == 0xD8 && i + 8 < data.Length; i += 2 + Int(data, i + 2, 2))
				if (data[i + 1] >= 0xC0 && data[i + 1] <= 0xC2)
				{
					this.height = Int(data, i + 5, 2);
					this.width = Int(data, i + 7, 2);
					return true;
				}
			return false;
		}

		static int Int(byte[] d, int at, int n) => Enumerable.Range(at, n).Aggregate(0, (v, i) => (v << 8) | d[i]);

		/// <summary>
		/// Always encodes an opaque all-white image of the texture's size, whatever was loaded or
		/// read into it.
		/// </summary>
		public byte[] EncodeToPNG()
		{
			var row = Enumerable.Repeat((byte)0xFF, this.width * 4 + 1).ToArray();
			row[0] = 0;
			var pixels = new MemoryStream();
			using (var z = new ZLibStream(pixels, CompressionLevel.Optimal))
				for (var y = 0; y < this.height; y++)
					z.Write(row);
			var png = new MemoryStream();
			png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 });
			Chunk(png, "IHDR", Be(this.width).Concat(Be(this.height)).Concat(new byte[] { 8, 6, 0, 0, 0 }).ToArray());
			Chunk(png, "IDAT", pixels.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte[] Be(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };

		static void Chunk(Stream s, string type, byte[] data)
		{
			var body = type.Select(c => (byte)c).Concat(data).ToArray();
			var crc = ~body.Aggregate(~0u, (c, b) => Enumerable.Range(0, 8).Aggregate(c ^ b, (k, _) => (k & 1) != 0 ? 0xEDB88320 ^ (k >> 1) : k >> 1));
			s.Write(Be(data.Length));
			s.Write(body);
			s.Write(Be((int)crc));
		}
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth)
		{
			this.width = width;
			this.height = height;
		}

		public static RenderTexture active { get; set; }
	}

	public sealed class Sprite : Object
	{
		public Rect rect { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { rect = rect, name = texture.name };
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => Create(texture, rect, pivot);
	}

	public struct Rect : IEquatable<Rect>
	{
		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public float x { get; set; }
		public float y { get; set; }
		public float width { get; set; }
		public float height { get; set; }

		public bool Equals(Rect o) => x == o.x && y == o.y && width == o.width && height == o.height;
		public override bool Equals(object o) => o is Rect r && Equals(r);
		public override int GetHashCode() => HashCode.Combine(x, y, width, height);
	}
}
