// Stand-in for the Unity engine: rendering holders (Renderer, Material, Texture, Texture2D, Texture3D, Mesh, MeshFilter, ParticleSystem, Sprite); nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material instance;
		public Material sharedMaterial;

		public Material material
		{
			get { if (instance == null) sharedMaterial = instance = sharedMaterial != null ? new Material(sharedMaterial) : new Material(); return instance; }
			set { sharedMaterial = instance = value; }
		}
		public Material[] materials { get { return new[] { material }; } }

		internal override void OnCloned(Component original) { instance = null; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>(), scales = new Dictionary<string, Vector2>();
		public Texture mainTexture;

		public Material() { }
		public Material(Material source)
		{
			name = source.name + " (Instance)";
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
			offsets = new Dictionary<string, Vector2>(source.offsets);
			scales = new Dictionary<string, Vector2>(source.scales);
			mainTexture = source.mainTexture;
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Color GetColor(string propertyName) { colors.TryGetValue(propertyName, out Color c); return c; }
		public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
		public float GetFloat(string propertyName) { floats.TryGetValue(propertyName, out float f); return f; }
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 GetTextureOffset(string propertyName) { offsets.TryGetValue(propertyName, out Vector2 v); return v; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		public Vector2 GetTextureScale(string propertyName) { return scales.TryGetValue(propertyName, out Vector2 v) ? v : new Vector2(1f, 1f); }
		public void SetTextureScale(string propertyName, Vector2 scale) { scales[propertyName] = scale; }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D() : this(2, 2) { }
		public Texture2D(int width, int height) { Size(width, height); }
		void Size(int w, int h) { width = w; height = h; pixels = new Color[w * h]; }

		/// <summary>
		/// This does nothing in the stub, whereas Unity copies the given screen rectangle into the
		/// texture's pixels.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
		public bool Resize(int width, int height) { Size(width, height); return true; }
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight, int miplevel)
		{
			var block = new Color[Math.Max(0, blockWidth) * Math.Max(0, blockHeight)];
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					if (x + i >= 0 && x + i < width && y + j >= 0 && y + j < height) block[j * blockWidth + i] = pixels[(y + j) * width + x + i];
			return block;
		}
		public void SetPixels(Color[] colors, int miplevel) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }

		/// <summary>
		/// Only the width and height are read from a PNG or JPEG header and the pixels are left at
		/// default (transparent black); Unity decodes the full image data.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			int w = 0, h = 0;
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				w = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
				h = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			}
			else if (data.Length >= 4 && data[0] == 0xFF && data[1] == 0xD8)
				for (int i = 2; i + 8 < data.Length && data[i] == 0xFF; i += 2 + (data[i + 2] << 8 | data[i + 3]))
				{
					byte m = data[i + 1];
					if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC) { h = data[i + 5] << 8 | data[i + 6]; w = data[i + 7] << 8 | data[i + 8]; break; }
				}
			if (w <= 0 || h <= 0) return false;
			Size(w, h);
			return true;
		}

		public byte[] EncodeToJPG(int quality)
		{
			// The quality argument and all pixels are ignored, and only the size goes into these
			// fixed bytes; Unity encodes the actual image.
			return new byte[] { 0xFF, 0xD8, 0xFF, 0xC0, 0, 17, 8, (byte)(height >> 8), (byte)height, (byte)(width >> 8), (byte)width,
				3, 1, 0x11, 0, 2, 0x11, 0, 3, 0x11, 0, 0xFF, 0xD9 };
		}
	}

	public class Texture3D : Texture { }

	public class Sprite : Object { }

	public class Mesh : Object { }

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class ParticleSystem : Component
	{
		public float emissionRate = 10f;
	}
}
