// Stand-in of the Unity engine API (renderers, meshes, materials, textures, particles, render and
// lighting settings, gizmos) for running the game without Unity. Plain holders of their values:
// nothing is drawn; art is a blank placeholder. Mesh keeps its arrays and computes bounds for real.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, PVRTC_RGB2 = 30, PVRTC_RGBA2 = 31, PVRTC_RGB4 = 32, PVRTC_RGBA4 = 33, ETC_RGB4 = 34, ATC_RGB4 = 35, ATC_RGBA8 = 36 }

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
		/// <summary>Every shader name is there, as a blank placeholder.</summary>
		public static Shader Find(string name)
		{
			if (name == null) return null;
			Shader s;
			// A name with no shader behind it still gets a placeholder here, whereas Unity's
			// Shader.Find gives null.
			lock (found) if (!found.TryGetValue(name, out s)) found[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		Shader shaderValue;
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public Material(Shader shader) { shaderValue = shader; colors["_Color"] = Color.white; }
		public Material(Material source)
		{
			name = source.name; shaderValue = source.shaderValue;
			colors = new Dictionary<string, Color>(source.colors); floats = new Dictionary<string, float>(source.floats);
			textures = new Dictionary<string, Texture>(source.textures);
		}
		Material() : this((Shader)null) { }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		public void SetColor(string property, Color c) { colors[property] = c; }
		public Color GetColor(string property) { Color c; return colors.TryGetValue(property, out c) ? c : new Color(0, 0, 0, 0); }
		public void SetFloat(string property, float v) { floats[property] = v; }
		public void SetTexture(string property, Texture t) { textures[property] = t; }
		public Texture GetTexture(string property) { Texture t; return textures.TryGetValue(property, out t) ? t : null; }
		/// <summary>
		/// Nothing is activated and success is always reported, whereas Unity sets up the pass for
		/// drawing.
		/// </summary>
		public bool SetPass(int pass) { return true; }
	}

	public class Texture : Object
	{
		internal int widthValue, heightValue;
		public virtual int width { get { return widthValue; } set { widthValue = value; } }
		public virtual int height { get { return heightValue; } set { heightValue = value; } }
	}

	public class Texture2D : Texture
	{
		public TextureFormat format { get; private set; }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			widthValue = width; heightValue = height; this.format = format;
		}
		Texture2D() : this(1, 1) { }
	}

	public class RenderTexture : Texture
	{
		public int depth;
		public RenderTexture(int width, int height, int depth) { widthValue = width; heightValue = height; this.depth = depth; }
		RenderTexture() : this(256, 256, 24) { }
	}

	public static class Graphics
	{
		/// <summary>
		/// The destination is left untouched, whereas Unity draws the source into it through the
		/// material.
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}

	public static class Profiler
	{
		/// <summary>Textures count their pixels at four bytes each; nothing else is measured.</summary>
		public static int GetRuntimeMemorySize(Object o)
		{
			Texture t = o as Texture;
			return t == null ? 0 : t.width * t.height * 4;
		}
	}

	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		Vector2[] uvs = new Vector2[0];
		Color[] cols = new Color[0];
		int[] tris = new int[0];
		Bounds boundsValue;

		public Mesh() { }
		internal Mesh Copy()
		{
			Mesh m = new Mesh();
			m.name = name; m.verts = verts; m.uvs = uvs;
			m.cols = cols; m.tris = tris; m.boundsValue = boundsValue;
			return m;
		}
		static T[] Copy<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }

		public Vector3[] vertices { get { return Copy(verts); } set { verts = Copy(value); RecalculateBounds(); } }
		public Vector2[] uv { get { return Copy(uvs); } set { uvs = Copy(value); } }
		public Color[] colors { get { return Copy(cols); } set { cols = Copy(value); } }
		public int[] triangles { get { return Copy(tris); } set { tris = Copy(value); RecalculateBounds(); } }
		public Bounds bounds { get { return boundsValue; } set { boundsValue = value; } }

		public void Clear() { Clear(true); }
		public void Clear(bool keepVertexLayout)
		{
			verts = new Vector3[0]; uvs = new Vector2[0];
			cols = new Color[0]; tris = new int[0]; boundsValue = new Bounds();
		}
		public void RecalculateBounds()
		{
			if (verts.Length == 0) { boundsValue = new Bounds(); return; }
			Vector3 mn = verts[0], mx = verts[0];
			foreach (Vector3 v in verts) { mn = Vector3.Min(mn, v); mx = Vector3.Max(mx, v); }
			boundsValue = new Bounds((mn + mx) * 0.5f, mx - mn);
		}
		public void Optimize() { }
	}

	public class MeshFilter : Component
	{
		// Who owns an instanced mesh: kept outside the fields, so that a cloned filter does not think it owns its original's mesh.
		static readonly ConditionalWeakTable<Mesh, MeshFilter> owners = new ConditionalWeakTable<Mesh, MeshFilter>();
		Mesh shared;
		public Mesh sharedMesh { get { return shared; } set { shared = value; } }
		/// <summary>This filter's own mesh: a copy of the shared one, made on first use (a new mesh when there is none).</summary>
		public Mesh mesh
		{
			get
			{
				MeshFilter owner;
				if (shared == null) shared = new Mesh();
				else if (!owners.TryGetValue(shared, out owner) || owner != this) { Mesh m = shared.Copy(); m.name = shared.name + " Instance"; shared = m; }
				owners.AddOrUpdate(shared, this);
				return shared;
			}
			set { shared = value; if (value != null) owners.AddOrUpdate(value, this); }
		}
	}

	public class Renderer : Component
	{
		static readonly ConditionalWeakTable<Material, Renderer> owners = new ConditionalWeakTable<Material, Renderer>();
		Material[] shared = { new Material(Shader.Find("Diffuse")) { name = "Default-Diffuse" } };
		public bool enabled = true;

		public Material sharedMaterial
		{
			get { return shared.Length > 0 ? shared[0] : null; }
			set { if (shared.Length == 0) shared = new Material[1]; else shared = (Material[])shared.Clone(); shared[0] = value; }
		}
		/// <summary>This renderer's own materials: copies of the shared ones, made on first use.</summary>
		public Material material
		{
			get { Own(); return shared.Length > 0 ? shared[0] : null; }
			set { sharedMaterial = value; Owned(); }
		}
		// Who owns an instanced material: kept outside the fields, so that a cloned renderer does not think it owns its original's.
		void Own()
		{
			Material[] copies = new Material[shared.Length];
			for (int i = 0; i < copies.Length; i++)
			{
				Renderer owner;
				if (shared[i] == null || (owners.TryGetValue(shared[i], out owner) && owner == this)) copies[i] = shared[i];
				else { copies[i] = new Material(shared[i]); copies[i].name = shared[i].name + " (Instance)"; }
			}
			shared = copies; Owned();
		}
		void Owned() { foreach (Material m in shared) if (m != null) owners.AddOrUpdate(m, this); }
		/// <summary>World-space box around the mesh of this object's MeshFilter.</summary>
		public Bounds bounds
		{
			get
			{
				MeshFilter f = GetComponent<MeshFilter>();
				Mesh m = f == null ? null : f.sharedMesh;
				if (m == null) return new Bounds(transform.position, Vector3.zero);
				Bounds local = m.bounds, world = new Bounds(transform.TransformPoint(local.min), Vector3.zero);
				for (int i = 0; i < 8; i++)
				{
					Vector3 c = local.center + Vector3.Scale(local.extents, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
					world.Encapsulate(transform.TransformPoint(c));
				}
				return world;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class TextMesh : Component
	{
		string textValue = "";
		public string text { get { return textValue; } set { textValue = value ?? ""; } }
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
	}

	public class Projector : Behaviour
	{
	}

	public class LightProbes : Object { }

	public static class LightmapSettings
	{
		public static LightProbes lightProbes;
	}

	public static class RenderSettings
	{
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
	}

	/// <summary>Editor gizmos: nothing is drawn.</summary>
	public static class Gizmos
	{
		public static Color color = Color.white;
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}
}
