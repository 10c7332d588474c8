// Stand-in of the Unity engine API (Camera) for running the game without Unity: nothing is rendered,
// but the projection math is real (orthographic and perspective, OpenGL-style matrices as Unity's),
// so screen, viewport and world points convert as on a device of the stand-in Screen's size.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float depth;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;

		[SerializeField] Rect viewRect = new Rect(0, 0, 1, 1);
		float customAspect = -1f;
		float[] customProjection;

		/// <summary>
		/// Always null here, where nothing renders, while in Unity it is the camera rendering at
		/// that moment.
		/// </summary>
		public static Camera current { get { return null; } }

		public static Camera main
		{
			get
			{
				foreach (Camera c in allCameras)
					if (c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}

		/// <summary>The enabled cameras on active objects, by depth.</summary>
		public static Camera[] allCameras
		{
			get
			{
				var list = new List<Camera>();
				foreach (Object o in FindObjectsOfType(typeof(Camera)))
				{
					Camera c = o as Camera;
					if (c != null && c.enabled && c.gameObject.activeInHierarchy) list.Add(c);
				}
				var sorted = new List<Camera>(list);
				sorted.Sort((a, b) => a.depth != b.depth ? a.depth.CompareTo(b.depth) : list.IndexOf(a).CompareTo(list.IndexOf(b)));
				return sorted.ToArray();
			}
		}

		public Rect rect
		{
			get { return viewRect; }
			set { viewRect = value; }
		}

		public Rect pixelRect
		{
			get
			{
				float w = Screen.width, h = Screen.height;
				float x0 = Mathf.Clamp01(viewRect.x), y0 = Mathf.Clamp01(viewRect.y);
				float x1 = Mathf.Clamp01(viewRect.x + viewRect.width), y1 = Mathf.Clamp01(viewRect.y + viewRect.height);
				return new Rect(x0 * w, y0 * h, Math.Max(0f, x1 - x0) * w, Math.Max(0f, y1 - y0) * h);
			}
			set
			{
				float w = Screen.width, h = Screen.height;
				viewRect = new Rect(value.x / w, value.y / h, value.width / w, value.height / h);
			}
		}

		public float pixelWidth { get { return pixelRect.width; } }
		public float pixelHeight { get { return pixelRect.height; } }

		public float aspect
		{
			get
			{
				if (customAspect > 0f) return customAspect;
				Rect p = pixelRect;
				return p.height > 0f ? p.width / p.height : 1f;
			}
			set { customAspect = value; }
		}

		public Matrix4x4 projectionMatrix
		{
			get
			{
				float[] m = Projection();
				Matrix4x4 r = new Matrix4x4();
				for (int i = 0; i < 16; i++) r[i / 4, i % 4] = m[i];
				return r;
			}
			set
			{
				customProjection = new float[16];
				for (int i = 0; i < 16; i++) customProjection[i] = value[i / 4, i % 4];
			}
		}

		// Row-major 4x4 projection, clip = P * (camera-space point), camera space looking down -z.
		float[] Projection()
		{
			if (customProjection != null) return (float[])customProjection.Clone();
			float n = nearClipPlane, f = farClipPlane, a = aspect;
			if (orthographic)
			{
				float t = orthographicSize, r = t * a;
				return new float[] {
					1f / r, 0, 0, 0,
					0, 1f / t, 0, 0,
					0, 0, -2f / (f - n), -(f + n) / (f - n),
					0, 0, 0, 1 };
			}
			float c = 1f / (float)Math.Tan(fieldOfView * Math.PI / 360.0);
			return new float[] {
				c / a, 0, 0, 0,
				0, c, 0, 0,
				0, 0, -(f + n) / (f - n), -2f * f * n / (f - n),
				0, 0, -1, 0 };
		}

		static float[] Apply(float[] m, float x, float y, float z, float w)
		{
			var r = new float[4];
			for (int i = 0; i < 4; i++) r[i] = m[i * 4] * x + m[i * 4 + 1] * y + m[i * 4 + 2] * z + m[i * 4 + 3] * w;
			return r;
		}

		static float[] Invert(float[] src)
		{
			var a = new double[4, 8];
			for (int i = 0; i < 4; i++) { for (int j = 0; j < 4; j++) a[i, j] = src[i * 4 + j]; a[i, 4 + i] = 1; }
			for (int col = 0; col < 4; col++)
			{
				int pivot = col;
				for (int i = col + 1; i < 4; i++) if (Math.Abs(a[i, col]) > Math.Abs(a[pivot, col])) pivot = i;
				for (int j = 0; j < 8; j++) { double t = a[col, j]; a[col, j] = a[pivot, j]; a[pivot, j] = t; }
				double d = a[col, col];
				if (d == 0) d = 1e-12;
				for (int j = 0; j < 8; j++) a[col, j] /= d;
				for (int i = 0; i < 4; i++)
				{
					if (i == col) continue;
					double k = a[i, col];
					for (int j = 0; j < 8; j++) a[i, j] -= k * a[col, j];
				}
			}
			var r = new float[16];
			for (int i = 0; i < 4; i++) for (int j = 0; j < 4; j++) r[i * 4 + j] = (float)a[i, 4 + j];
			return r;
		}

		// Rotation of v by q (and by its inverse): the camera's pose without scale, as Unity's view matrix.
		static Vector3 Rotate(Quaternion q, Vector3 v, bool inverse)
		{
			float qx = inverse ? -q.x : q.x, qy = inverse ? -q.y : q.y, qz = inverse ? -q.z : q.z, qw = q.w;
			float tx = 2f * (qy * v.z - qz * v.y), ty = 2f * (qz * v.x - qx * v.z), tz = 2f * (qx * v.y - qy * v.x);
			return new Vector3(v.x + qw * tx + (qy * tz - qz * ty), v.y + qw * ty + (qz * tx - qx * tz), v.z + qw * tz + (qx * ty - qy * tx));
		}

		// World point -> (viewport x, viewport y, distance in front of the camera).
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Rotate(transform.rotation, position - transform.position, true);
			float[] clip = Apply(Projection(), local.x, local.y, -local.z, 1f);
			float w = clip[3] == 0f ? 1e-7f : clip[3];
			return new Vector3((clip[0] / w + 1f) * 0.5f, (clip[1] / w + 1f) * 0.5f, local.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float[] inv = Invert(Projection());
			float nx = position.x * 2f - 1f, ny = position.y * 2f - 1f;
			float[] a = Apply(inv, nx, ny, -1f, 1f), b = Apply(inv, nx, ny, 1f, 1f);
			for (int i = 0; i < 3; i++) { a[i] /= a[3]; b[i] /= b[3]; }
			float dz = b[2] - a[2];
			float t = dz == 0f ? 0f : (-position.z - a[2]) / dz;
			Vector3 local = new Vector3(a[0] + (b[0] - a[0]) * t, a[1] + (b[1] - a[1]) * t, -(a[2] + dz * t));
			return transform.position + Rotate(transform.rotation, local, false);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3((position.x - p.x) / p.width, (position.y - p.y) / p.height, position.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

		/// <summary>A ray from the near plane through the viewport point.</summary>
		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, farClipPlane));
			return new Ray(near, (far - near).normalized);
		}

		public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
	}
}
