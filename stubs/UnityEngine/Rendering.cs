// Stand-in of the Unity engine API (renderers, meshes, materials, textures, particles, render and
// lighting settings, gizmos) for running the game without Unity. Plain holders of their values:
// nothing is drawn; art is a blank placeholder. Mesh keeps its arrays and computes bounds for real.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, RGBA4444 = 13, PVRTC_RGB2 = 30, PVRTC_RGBA2 = 31, PVRTC_RGB4 = 32, PVRTC_RGBA4 = 33, ETC_RGB4 = 34, ATC_RGB4 = 35, ATC_RGBA8 = 36 }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
		/// <summary>Every shader name is there, as a blank placeholder.</summary>
		public static Shader Find(string name)
		{
			if (name == null) return null;
			Shader s;
			lock (found) if (!found.TryGetValue(name, out s)) found[name] = s = new Shader { name = name };
			return s;
		}
		public bool isSupported { get { return true; } }
	}

	public class Material : Object
	{
		Shader shaderValue;
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>(), scales = new Dictionary<string, Vector2>();
		public int renderQueue = 2000;

		public Material(Shader shader) { shaderValue = shader; colors["_Color"] = Color.white; }
		public Material(Material source)
		{
			name = source.name; shaderValue = source.shaderValue; renderQueue = source.renderQueue;
			colors = new Dictionary<string, Color>(source.colors); floats = new Dictionary<string, float>(source.floats);
			textures = new Dictionary<string, Texture>(source.textures);
			offsets = new Dictionary<string, Vector2>(source.offsets); scales = new Dictionary<string, Vector2>(source.scales);
		}
		Material() : this((Shader)null) { }

		public Shader shader { get { return shaderValue; } set { shaderValue = value; } }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

		public void SetColor(string property, Color c) { colors[property] = c; }
		public Color GetColor(string property) { Color c; return colors.TryGetValue(property, out c) ? c : new Color(0, 0, 0, 0); }
		public void SetFloat(string property, float v) { floats[property] = v; }
		public float GetFloat(string property) { float v; return floats.TryGetValue(property, out v) ? v : 0f; }
		public void SetTexture(string property, Texture t) { textures[property] = t; }
		public Texture GetTexture(string property) { Texture t; return textures.TryGetValue(property, out t) ? t : null; }
		public void SetTextureOffset(string property, Vector2 v) { offsets[property] = v; }
		public Vector2 GetTextureOffset(string property) { Vector2 v; return offsets.TryGetValue(property, out v) ? v : Vector2.zero; }
		public void SetTextureScale(string property, Vector2 v) { scales[property] = v; }
		public Vector2 GetTextureScale(string property) { Vector2 v; return scales.TryGetValue(property, out v) ? v : Vector2.one; }
		public bool SetPass(int pass) { return true; }
		public bool HasProperty(string property)
		{
			return colors.ContainsKey(property) || floats.ContainsKey(property) || textures.ContainsKey(property) || property == "_MainTex";
		}
	}

	public class Texture : Object
	{
		internal int widthValue, heightValue;
		public virtual int width { get { return widthValue; } set { widthValue = value; } }
		public virtual int height { get { return heightValue; } set { heightValue = value; } }
		public FilterMode filterMode = FilterMode.Bilinear;
		public TextureWrapMode wrapMode;
		public int anisoLevel = 1;
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		public TextureFormat format { get; private set; }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			widthValue = width; heightValue = height; this.format = format;
			pixels = new Color[Math.Max(0, width * height)];
		}
		Texture2D() : this(1, 1) { }
		int Index(int x, int y)
		{
			x = Mathf.Clamp(x, 0, widthValue - 1); y = Mathf.Clamp(y, 0, heightValue - 1);
			return y * widthValue + x;
		}
		public Color GetPixel(int x, int y) { return pixels.Length == 0 ? Color.clear : pixels[Index(x, y)]; }
		public void SetPixel(int x, int y, Color c) { if (pixels.Length > 0) pixels[Index(x, y)] = c; }
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void SetPixels(Color[] colors) { if (colors.Length < pixels.Length) throw new ArgumentException("Array size must be at least width*height"); Array.Copy(colors, pixels, pixels.Length); }
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public bool Resize(int width, int height) { widthValue = width; heightValue = height; pixels = new Color[width * height]; return true; }
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		public int depth;
		public RenderTexture(int width, int height, int depth) { widthValue = width; heightValue = height; this.depth = depth; }
		RenderTexture() : this(256, 256, 24) { }
		public bool Create() { return true; }
		public void Release() { }
	}

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { }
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
		Vector3[] verts = new Vector3[0], norms = new Vector3[0];
		Vector2[] uvs = new Vector2[0], uvs2 = new Vector2[0];
		Color[] cols = new Color[0];
		Vector4[] tans = new Vector4[0];
		int[] tris = new int[0];
		Bounds boundsValue;

		public Mesh() { }
		internal Mesh Copy()
		{
			Mesh m = new Mesh();
			m.name = name; m.verts = verts; m.norms = norms; m.uvs = uvs; m.uvs2 = uvs2;
			m.cols = cols; m.tans = tans; m.tris = tris; m.boundsValue = boundsValue;
			return m;
		}
		static T[] Copy<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }

		public Vector3[] vertices { get { return Copy(verts); } set { verts = Copy(value); RecalculateBounds(); } }
		public Vector3[] normals { get { return Copy(norms); } set { norms = Copy(value); } }
		public Vector4[] tangents { get { return Copy(tans); } set { tans = Copy(value); } }
		public Vector2[] uv { get { return Copy(uvs); } set { uvs = Copy(value); } }
		public Vector2[] uv2 { get { return Copy(uvs2); } set { uvs2 = Copy(value); } }
		public Color[] colors { get { return Copy(cols); } set { cols = Copy(value); } }
		public Color32[] colors32
		{
			get { Color32[] r = new Color32[cols.Length]; for (int i = 0; i < r.Length; i++) r[i] = cols[i]; return r; }
			set { Color[] c = new Color[value == null ? 0 : value.Length]; for (int i = 0; i < c.Length; i++) c[i] = value[i]; cols = c; }
		}
		public int[] triangles { get { return Copy(tris); } set { tris = Copy(value); RecalculateBounds(); } }
		public int vertexCount { get { return verts.Length; } }
		public int subMeshCount { get { return 1; } set { } }
		public Bounds bounds { get { return boundsValue; } set { boundsValue = value; } }

		public void Clear() { Clear(true); }
		public void Clear(bool keepVertexLayout)
		{
			verts = new Vector3[0]; norms = new Vector3[0]; uvs = new Vector2[0]; uvs2 = new Vector2[0];
			cols = new Color[0]; tans = new Vector4[0]; tris = new int[0]; boundsValue = new Bounds();
		}
		public void RecalculateBounds()
		{
			if (verts.Length == 0) { boundsValue = new Bounds(); return; }
			Vector3 mn = verts[0], mx = verts[0];
			foreach (Vector3 v in verts) { mn = Vector3.Min(mn, v); mx = Vector3.Max(mx, v); }
			boundsValue = new Bounds((mn + mx) * 0.5f, mx - mn);
		}
		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[verts.Length];
			for (int i = 0; i + 2 < tris.Length; i += 3)
			{
				int a = tris[i], b = tris[i + 1], c = tris[i + 2];
				if (a >= n.Length || b >= n.Length || c >= n.Length) continue;
				Vector3 f = Vector3.Cross(verts[b] - verts[a], verts[c] - verts[a]);
				n[a] += f; n[b] += f; n[c] += f;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			norms = n;
		}
		public void MarkDynamic() { }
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
		public bool castShadows = true, receiveShadows = true;
		public int lightmapIndex = -1;
		public int sortingOrder;

		public Material sharedMaterial
		{
			get { return shared.Length > 0 ? shared[0] : null; }
			set { if (shared.Length == 0) shared = new Material[1]; else shared = (Material[])shared.Clone(); shared[0] = value; }
		}
		public Material[] sharedMaterials { get { return (Material[])shared.Clone(); } set { shared = value == null ? new Material[0] : (Material[])value.Clone(); } }
		/// <summary>This renderer's own materials: copies of the shared ones, made on first use.</summary>
		public Material material
		{
			get { Own(); return shared.Length > 0 ? shared[0] : null; }
			set { sharedMaterial = value; Owned(); }
		}
		public Material[] materials { get { Own(); return (Material[])shared.Clone(); } set { sharedMaterials = value; Owned(); } }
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
		public bool isVisible { get { return enabled && gameObject != null && gameObject.activeInHierarchy; } }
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

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class TextMesh : Component
	{
		string textValue = "";
		public string text { get { return textValue; } set { textValue = value ?? ""; } }
		public Color color = Color.white;
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public float characterSize = 1f, lineSpacing = 1f, offsetZ, tabSize = 4f;
		public bool richText = true;
	}

	public class ParticleSystem : Component
	{
		bool playing = true, paused;
		public bool enableEmission = true, loop = true, playOnAwake = true;
		public float emissionRate = 10f, startSpeed = 5f, startSize = 1f, startLifetime = 5f, playbackSpeed = 1f;
		public Color startColor = Color.white;
		public int particleCount { get; private set; }
		public bool isPlaying { get { return playing && !paused; } }
		public bool isPaused { get { return paused; } }
		public bool isStopped { get { return !playing; } }
		public void Play() { Play(true); }
		public void Play(bool withChildren) { playing = true; paused = false; }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { playing = false; paused = false; }
		public void Pause() { Pause(true); }
		public void Pause(bool withChildren) { if (playing) paused = true; }
		public void Clear() { Clear(true); }
		public void Clear(bool withChildren) { particleCount = 0; }
		public void Emit(int count) { particleCount += Math.Max(0, count); }
	}

	public class Projector : Behaviour
	{
		public float nearClipPlane = 0.1f, farClipPlane = 100f, fieldOfView = 60f, aspectRatio = 1f, orthographicSize = 10f;
		public bool orthographic;
		public int ignoreLayers;
		public Material material;
	}

	public class LightProbes : Object { }

	public static class LightmapSettings
	{
		public static LightProbes lightProbes;
	}

	public enum FogMode { Linear = 1, Exponential, ExponentialSquared }

	public static class RenderSettings
	{
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
		public static bool fog;
		public static FogMode fogMode = FogMode.ExponentialSquared;
		public static Color fogColor = Color.gray;
		public static float fogDensity = 0.01f, fogStartDistance, fogEndDistance = 300f;
		public static Material skybox;
	}

	/// <summary>Editor gizmos: nothing is drawn.</summary>
	public static class Gizmos
	{
		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
	}
}
