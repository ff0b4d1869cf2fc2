// Stand-in for the engine's textures, sprites and materials: real pixels, decoded with StbImageSharp.
using System;
using StbImageSharp;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, DXT1 = 10, DXT5 = 12 }

	public class Texture : Object
	{
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	/// <summary>Pixels are kept bottom row first, as in the engine: GetPixel(x, 0) is the bottom row.</summary>
	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		int Index(int x, int y) => ((y % height + height) % height) * width + (x % width + width) % width;

		/// <summary>Coordinates outside the texture wrap around (repeat), the engine's default wrap mode.</summary>
		public Color GetPixel(int x, int y) => pixels[Index(x, y)];
		public void SetPixel(int x, int y, Color color) => pixels[Index(x, y)] = color;
		public void Apply() { }

		public bool Resize(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
			return true;
		}

		/// <summary>Decodes PNG/JPEG/GIF (first frame) bytes into this texture; false (texture unchanged) when they are no image.</summary>
		public bool LoadImage(byte[] data)
		{
			ImageResult img;
			try { img = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha); }
			catch (Exception) { return false; }
			if (img == null) return false;
			LoadRawRGBA(img.Width, img.Height, img.Data);
			return true;
		}

		/// <summary>Host-side helper: replaces the texture with RGBA bytes whose rows go top-down (as decoders give them).</summary>
		public void LoadRawRGBA(int width, int height, byte[] rgba)
		{
			Resize(width, height);
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					int i = ((height - 1 - y) * width + x) * 4;
					pixels[y * width + x] = new Color(rgba[i] / 255f, rgba[i + 1] / 255f, rgba[i + 2] / 255f, rgba[i + 3] / 255f);
				}
		}
	}

	/// <summary>A sprite over a whole texture at 100 pixels per unit, pivot in the centre.</summary>
	public class Sprite : Object
	{
		public Texture2D texture { get; internal set; }
		public float pixelsPerUnit => 100;
		public Bounds bounds => new Bounds(Vector3.zero, new Vector3(texture.width / pixelsPerUnit, texture.height / pixelsPerUnit, 0));
	}

	public class Material : Object
	{
		public Texture mainTexture { get; set; }
	}
}
