// Stand-in for the Unity engine: rendering objects (renderers, materials, shaders, textures);
// nothing is drawn, each object keeps the values set on it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextureFormat
	{
		Alpha8 = 1,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5
	}

	public enum RenderTextureFormat
	{
		ARGB32 = 0,
		Depth = 1,
		ARGBHalf = 2
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		static readonly HashSet<string> globalKeywords = new HashSet<string>();
		internal static readonly Dictionary<int, object> globals = new Dictionary<int, object>();

		// Any shader name is found; the same name gives the same object.
		public static Shader Find(string name)
		{
			Shader s;
			// A name that no shader has still gives a shader here; Unity's Find returns null for
			// it.
			if (!shaders.TryGetValue(name ?? "", out s))
			{
				s = new Shader();
				s.name = name;
				shaders[name ?? ""] = s;
			}
			return s;
		}

		public static int PropertyToID(string name)
		{
			lock (ids)
			{
				int id;
				if (!ids.TryGetValue(name, out id))
				{
					id = ids.Count + 1;
					ids[name] = id;
				}
				return id;
			}
		}

		public static void EnableKeyword(string keyword) { globalKeywords.Add(keyword); }
		public static void DisableKeyword(string keyword) { globalKeywords.Remove(keyword); }

		public static void SetGlobalColor(string name, Color value) { globals[PropertyToID(name)] = value; }
		public static void SetGlobalColor(int nameID, Color value) { globals[nameID] = value; }
		public static void SetGlobalFloat(string name, float value) { globals[PropertyToID(name)] = value; }
		public static void SetGlobalFloat(int nameID, float value) { globals[nameID] = value; }
	}

	// Keeps every property set on it by property id; unknown properties read as defaults.
	public class Material : Object
	{
		readonly Dictionary<int, object> values = new Dictionary<int, object>();
		readonly HashSet<string> keywords = new HashSet<string>();

		// For the engine's loader: a blank material when the art is missing.
		internal Material()
		{
		}

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			CopyPropertiesFromMaterial(source);
			if (source != null)
			{
				shader = source.shader;
				name = source.name;
				renderQueue = source.renderQueue;
			}
		}

		public Shader shader { get; set; }
		public int renderQueue { get; set; }

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public Vector2 mainTextureOffset
		{
			get { return GetTextureOffset("_MainTex"); }
			set { SetTextureOffset("_MainTex", value); }
		}

		T Get<T>(int id, T fallback)
		{
			object v;
			return values.TryGetValue(id, out v) && v is T ? (T)v : fallback;
		}

		public void SetColor(string name, Color value) { values[Shader.PropertyToID(name)] = value; }
		public Color GetColor(string name) { return Get(Shader.PropertyToID(name), Color.white); }

		public void SetFloat(string name, float value) { values[Shader.PropertyToID(name)] = value; }
		public float GetFloat(string name) { return Get(Shader.PropertyToID(name), 0f); }

		public void SetTexture(string name, Texture value) { values[Shader.PropertyToID(name)] = value; }
		public Texture GetTexture(string name) { return Get<Texture>(Shader.PropertyToID(name), null); }

		public void SetTextureOffset(string name, Vector2 value) { values[Shader.PropertyToID(name + "_ST.offset")] = value; }
		public Vector2 GetTextureOffset(string name) { return Get(Shader.PropertyToID(name + "_ST.offset"), Vector2.zero); }
		public void SetTextureScale(string name, Vector2 value) { values[Shader.PropertyToID(name + "_ST.scale")] = value; }
		public Vector2 GetTextureScale(string name) { return Get(Shader.PropertyToID(name + "_ST.scale"), Vector2.one); }

		/// <summary>
		/// Always true and sets nothing up; Unity prepares the pass for immediate drawing and can
		/// return false, meaning nothing should be drawn.
		/// </summary>
		public bool SetPass(int pass) { return true; }

		public void EnableKeyword(string keyword) { keywords.Add(keyword); }

		public void CopyPropertiesFromMaterial(Material mat)
		{
			if (mat == null)
			{
				return;
			}
			foreach (KeyValuePair<int, object> pair in mat.values)
			{
				values[pair.Key] = pair.Value;
			}
			keywords.UnionWith(mat.keywords);
		}
	}

	public class Texture : Object
	{
		protected int widthValue;
		protected int heightValue;

		public virtual int width { get { return widthValue; } set { widthValue = value; } }
		public virtual int height { get { return heightValue; } set { heightValue = value; } }
		public virtual int mipmapCount { get { return 1; } }
	}

	// Keeps its pixels in memory so that reading back what was written works; images are not decoded.
	public class Texture2D : Texture
	{
		Color32[] pixels;
		readonly bool mipChain;

		// For the engine's loader: a small blank texture when the art is missing.
		internal Texture2D() : this(8, 8, TextureFormat.RGBA32, false)
		{
		}

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
		{
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			widthValue = Math.Max(0, width);
			heightValue = Math.Max(0, height);
			this.format = format;
			this.mipChain = mipChain;
			pixels = new Color32[widthValue * heightValue];
		}

		public TextureFormat format { get; private set; }

		public override int mipmapCount
		{
			get
			{
				if (!mipChain)
				{
					return 1;
				}
				int count = 1;
				int size = Math.Max(width, height);
				while (size > 1)
				{
					size >>= 1;
					count++;
				}
				return count;
			}
		}

		public static Texture2D blackTexture
		{
			get
			{
				Texture2D t = new Texture2D(4, 4, TextureFormat.RGBA32, false);
				t.SetPixels32(Filled(16, new Color32(0, 0, 0, 255)));
				return t;
			}
		}

		static Color32[] Filled(int count, Color32 c)
		{
			Color32[] a = new Color32[count];
			for (int i = 0; i < count; i++)
			{
				a[i] = c;
			}
			return a;
		}

		public Color32[] GetPixels32()
		{
			return (Color32[])pixels.Clone();
		}

		public void SetPixels32(Color32[] colors)
		{
			int n = Math.Min(colors.Length, pixels.Length);
			Array.Copy(colors, pixels, n);
		}

		public Color[] GetPixels()
		{
			Color[] result = new Color[pixels.Length];
			for (int i = 0; i < pixels.Length; i++)
			{
				result[i] = pixels[i];
			}
			return result;
		}

		public Color[] GetPixels(int miplevel)
		{
			// The mip level is ignored and the full top level comes back; Unity returns the pixels
			// of the requested, smaller level.
			return GetPixels();
		}

		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] result = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
			{
				for (int i = 0; i < blockWidth; i++)
				{
					result[j * blockWidth + i] = GetPixel(x + i, y + j);
				}
			}
			return result;
		}

		public void SetPixels(Color[] colors)
		{
			int n = Math.Min(colors.Length, pixels.Length);
			for (int i = 0; i < n; i++)
			{
				pixels[i] = colors[i];
			}
		}

		public void SetPixels(Color[] colors, int miplevel)
		{
			// Writes the top level whatever miplevel says; Unity writes into the named level.
			SetPixels(colors);
		}

		// Only the top level is kept: other mip levels read blank and writes to them are dropped.
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight, int miplevel)
		{
			return miplevel == 0 ? GetPixels(x, y, blockWidth, blockHeight) : new Color[Math.Max(0, blockWidth * blockHeight)];
		}

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors, int miplevel)
		{
			if (miplevel == 0)
			{
				SetPixels(x, y, blockWidth, blockHeight, colors);
			}
		}

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			for (int j = 0; j < blockHeight; j++)
			{
				for (int i = 0; i < blockWidth; i++)
				{
					SetPixel(x + i, y + j, colors[j * blockWidth + i]);
				}
			}
		}

		public Color GetPixel(int x, int y)
		{
			if (width == 0 || height == 0)
			{
				return Color.clear;
			}
			// Out-of-range coordinates are always clamped to the edge; Unity clamps or repeats
			// them according to the texture's wrap mode.
			x = Mathf.Clamp(x, 0, width - 1);
			y = Mathf.Clamp(y, 0, height - 1);
			return pixels[y * width + x];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < width && y < height)
			{
				pixels[y * width + x] = color;
			}
		}

		/// <summary>
		/// Does nothing: pixel writes are already visible to reads, while in Unity Apply is what
		/// uploads them to the GPU for drawing.
		/// </summary>
		public void Apply()
		{
		}

		public void Apply(bool updateMipmaps)
		{
		}

		public bool Resize(int width, int height)
		{
			widthValue = width;
			heightValue = height;
			pixels = new Color32[width * height];
			return true;
		}

		// Takes the size from a PNG header; the picture itself stays blank.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length == 0)
			{
				return false;
			}
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == 0x50 && data[2] == 0x4E && data[3] == 0x47)
			{
				int w = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				int h = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
				if (w > 0 && h > 0 && (long)w * h <= 64L * 1024 * 1024)
				{
					Resize(w, h);
				}
			}
			// Any non-empty data counts as success, even data that is no image; Unity's LoadImage
			// returns false when it can't decode the data.
			return true;
		}

		public byte[] EncodeToPNG()
		{
			return PngWriter.Encode(width, height, pixels);
		}
	}

	// Writes an uncompressed-deflate RGBA PNG of the given pixels (bottom row first, as textures store them).
	static class PngWriter
	{
		static uint[] crcTable;

		public static byte[] Encode(int width, int height, Color32[] pixels)
		{
			System.IO.MemoryStream raw = new System.IO.MemoryStream();
			for (int y = height - 1; y >= 0; y--)
			{
				raw.WriteByte(0);
				for (int x = 0; x < width; x++)
				{
					Color32 c = pixels[y * width + x];
					raw.WriteByte(c.r);
					raw.WriteByte(c.g);
					raw.WriteByte(c.b);
					raw.WriteByte(c.a);
				}
			}
			System.IO.MemoryStream z = new System.IO.MemoryStream();
			using (System.IO.Compression.ZLibStream zs = new System.IO.Compression.ZLibStream(z, System.IO.Compression.CompressionLevel.Fastest, true))
			{
				raw.Position = 0;
				raw.CopyTo(zs);
			}
			System.IO.MemoryStream png = new System.IO.MemoryStream();
			png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
			byte[] ihdr = new byte[13];
			WriteInt(ihdr, 0, width);
			WriteInt(ihdr, 4, height);
			ihdr[8] = 8;
			ihdr[9] = 6;
			Chunk(png, "IHDR", ihdr);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void WriteInt(byte[] b, int at, int v)
		{
			b[at] = (byte)(v >> 24);
			b[at + 1] = (byte)(v >> 16);
			b[at + 2] = (byte)(v >> 8);
			b[at + 3] = (byte)v;
		}

		static void Chunk(System.IO.Stream s, string type, byte[] data)
		{
			byte[] head = new byte[8];
			WriteInt(head, 0, data.Length);
			for (int i = 0; i < 4; i++)
			{
				head[4 + i] = (byte)type[i];
			}
			s.Write(head, 0, 8);
			s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8; i++)
			{
				crc = Crc(crc, head[i]);
			}
			foreach (byte d in data)
			{
				crc = Crc(crc, d);
			}
			byte[] tail = new byte[4];
			WriteInt(tail, 0, (int)(crc ^ 0xFFFFFFFF));
			s.Write(tail, 0, 4);
		}

		static uint Crc(uint crc, byte b)
		{
			if (crcTable == null)
			{
				uint[] table = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++)
					{
						c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
					}
					table[n] = c;
				}
				crcTable = table;
			}
			return crcTable[(crc ^ b) & 0xFF] ^ (crc >> 8);
		}
	}

	public class RenderTexture : Texture
	{
		internal RenderTexture() : this(8, 8, 0)
		{
		}

		public RenderTexture(int width, int height, int depth)
		{
			widthValue = width;
			heightValue = height;
			this.depth = depth;
		}

		public int depth { get; set; }
	}

	public enum CubemapFace
	{
		PositiveX = 0,
		NegativeX = 1,
		PositiveY = 2,
		NegativeY = 3,
		PositiveZ = 4,
		NegativeZ = 5
	}

	// Keeps the top level of its six faces in memory.
	public class Cubemap : Texture
	{
		readonly Color[][] faces = new Color[6][];

		internal Cubemap() : this(8, TextureFormat.RGBA32, false)
		{
		}

		/// <summary>
		/// mipmap is ignored, so mipmapCount stays 1; Unity gives the cubemap a mip chain when it
		/// is true.
		/// </summary>
		public Cubemap(int width, TextureFormat format, bool mipmap)
		{
			widthValue = width;
			heightValue = width;
			this.format = format;
		}

		public TextureFormat format { get; private set; }

		Color[] Face(CubemapFace face)
		{
			int i = (int)face;
			if (i < 0 || i > 5)
			{
				throw new ArgumentException("Invalid cubemap face");
			}
			if (faces[i] == null)
			{
				faces[i] = new Color[width * width];
			}
			return faces[i];
		}

		public Color[] GetPixels(CubemapFace face)
		{
			return (Color[])Face(face).Clone();
		}

		public Color[] GetPixels(CubemapFace face, int miplevel)
		{
			return miplevel == 0 ? GetPixels(face) : new Color[Math.Max(1, width >> miplevel) * Math.Max(1, width >> miplevel)];
		}

		public void SetPixels(Color[] colors, CubemapFace face)
		{
			Color[] f = Face(face);
			Array.Copy(colors, f, Math.Min(colors.Length, f.Length));
		}

		public void SetPixels(Color[] colors, CubemapFace face, int miplevel)
		{
			if (miplevel == 0)
			{
				SetPixels(colors, face);
			}
		}

		public void Apply(bool updateMipmaps)
		{
		}
	}

	public class Renderer : Component
	{
		Material[] sharedMaterialList = new Material[0];
		bool instanced;

		public bool enabled { get; set; } = true;
		public int lightmapIndex { get; set; } = -1;
		public Vector4 lightmapScaleOffset { get; set; } = new Vector4(1f, 1f, 0f, 0f);

		public Material sharedMaterial
		{
			get { return sharedMaterialList.Length > 0 ? sharedMaterialList[0] : null; }
			set { sharedMaterials = new Material[] { value }; }
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])sharedMaterialList.Clone(); }
			set
			{
				sharedMaterialList = value == null ? new Material[0] : (Material[])value.Clone();
				instanced = false;
			}
		}

		// The first read makes copies of the shared materials for this renderer alone, as the engine does.
		public Material material
		{
			get
			{
				Material[] m = materials;
				return m.Length > 0 ? m[0] : null;
			}
			set { sharedMaterial = value; }
		}

		public Material[] materials
		{
			get
			{
				if (!instanced)
				{
					for (int i = 0; i < sharedMaterialList.Length; i++)
					{
						Material source = sharedMaterialList[i];
						if (source != null)
						{
							Material copy = new Material(source);
							copy.name = source.name + " (Instance)";
							sharedMaterialList[i] = copy;
						}
					}
					instanced = true;
				}
				return (Material[])sharedMaterialList.Clone();
			}
			set { sharedMaterials = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}
}
