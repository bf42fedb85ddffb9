// Stand-in for part of the Unity engine: textures, sprites, materials, shaders and renderers (they hold values, draw nothing).
using System;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13 }

	public class Texture : Object
	{
		internal int w = 2, h = 2;
		public virtual int width { get { return w; } set { w = value; } }
		public virtual int height { get { return h; } set { h = value; } }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		public TextureFormat format { get; private set; }
		Texture2D() : this(2, 2) { }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			w = width; h = height; this.format = format;
			pixels = new Color[Math.Max(0, width * height)];
		}
		/// <summary>
		/// Coordinates outside the texture are ignored here, whereas Unity clamps or repeats them
		/// by the texture's wrap mode.
		/// </summary>
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < w && y < h) pixels[y * w + x] = color; }
		public void Apply() { }
		internal override Object CloneObject() { Texture2D t = (Texture2D)base.CloneObject(); t.pixels = (Color[])pixels.Clone(); return t; }
	}

	public sealed class Sprite : Object
	{
		/// <summary>
		/// The texture, rect and pivot are ignored here and the sprite keeps none of them, unlike
		/// Unity's sprite, which holds them.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite(); }
	}

	public sealed class Shader : Object
	{
		/// <summary>
		/// This stub always returns a new shader named as asked, while Unity returns null when no
		/// such shader exists.
		/// </summary>
		public static Shader Find(string name) { Shader s = new Shader(); s.name = name; return s; }
	}

	public class Material : Object
	{
		System.Collections.Generic.Dictionary<string, object> props = new System.Collections.Generic.Dictionary<string, object>();
		public Shader shader { get; set; }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader;
			props = new System.Collections.Generic.Dictionary<string, object>(source.props);
			name = source.name;
		}
		Material() { }
		Color GetColor(string propertyName) { object v; return props.TryGetValue(propertyName, out v) && v is Color ? (Color)v : Color.white; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetColor(string propertyName, Color value) { props[propertyName] = value; }
		public void SetFloat(string propertyName, float value) { props[propertyName] = value; }
		public float GetFloat(string propertyName) { object v; return props.TryGetValue(propertyName, out v) && v is float ? (float)v : 0f; }
		internal override Object CloneObject() { Material m = (Material)base.CloneObject(); m.props = new System.Collections.Generic.Dictionary<string, object>(props); return m; }
	}

	public class Renderer : Component
	{
		internal bool isEnabled = true;
		Material[] mats = new Material[] { null };
		bool instanced;
		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
		public Material sharedMaterial { get { return mats.Length > 0 ? mats[0] : null; } set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; } }
		public Material material
		{
			get
			{
				if (!instanced && mats.Length > 0 && mats[0] != null) { mats[0] = new Material(mats[0]) { name = mats[0].name + " (Instance)" }; instanced = true; }
				if (mats.Length > 0 && mats[0] == null) mats[0] = new Material((Shader)null);
				return mats.Length > 0 ? mats[0] : null;
			}
			set { sharedMaterial = value; instanced = true; }
		}
		internal override void AfterClone() { mats = (Material[])mats.Clone(); instanced = false; }
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh { get; set; } }
	public class TrailRenderer : Renderer { public float time { get; set; } = 5f; }

	public sealed class Mesh : Object
	{
	}
}
