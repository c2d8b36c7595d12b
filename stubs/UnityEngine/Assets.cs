// Stand-in for Unity's assets and built-in components: blank textures, sprites, clips, materials, cameras, colliders.
using System;

namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Color[] GetPixels() { return (Color[])(pixels ?? new Color[width * height]).Clone(); }
		public void SetPixels(Color[] colors) { pixels = (Color[])colors.Clone(); }
		public Color GetPixel(int x, int y) { return pixels == null ? new Color() : pixels[y * width + x]; }
		public void SetPixel(int x, int y, Color c) { if (pixels == null) pixels = new Color[width * height]; pixels[y * width + x] = c; }
		public void Apply() { }
		// Reads the size from a PNG or JPEG header; keeps the current size for anything else.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length == 0) return false;
			// Unity decodes the pixels, but this stub reads only the size, so later GetPixel calls
			// give transparent black.
			pixels = null;
			if (data.Length > 24 && data[0] == 0x89 && data[1] == (byte)'P')
			{
				width = BE(data, 16); height = BE(data, 20);
			}
			else for (int i = 2; i + 9 < data.Length && data[0] == 0xFF && data[1] == 0xD8; i += 2 + (data[i + 2] << 8 | data[i + 3]))
				if (data[i] == 0xFF && data[i + 1] >= 0xC0 && data[i + 1] <= 0xC2)
				{
					height = data[i + 5] << 8 | data[i + 6]; width = data[i + 7] << 8 | data[i + 8];
					break;
				}
			return true;
		}
		static int BE(byte[] d, int o) { return d[o] << 24 | d[o + 1] << 16 | d[o + 2] << 8 | d[o + 3]; }
		/// <summary>
		/// Unity encodes the whole picture, but this returns only the 8-byte PNG signature.
		/// </summary>
		public byte[] EncodeToPNG() { return new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 }; }
	}

	public class WebCamTexture : Texture { }

	public class Sprite : Object { }
	public class AudioClip : Object { }
	public class Material : Object { }
	public class Font : Object { }

	public class Camera : Behaviour
	{
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public static Camera main { get { return FindObjectOfType<Camera>(); } }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}
}
