// Stand-in of the Unity engine API (Transform: hierarchy and its position/rotation/scale math) for running the game without Unity.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentRef;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPositionValue;
		Quaternion localRotationValue = new Quaternion(0f, 0f, 0f, 1f);
		Vector3 localScaleValue = new Vector3(1f, 1f, 1f);

		internal Transform() { }

		public Vector3 localPosition { get { return localPositionValue; } set { localPositionValue = value; } }
		public Quaternion localRotation { get { return localRotationValue; } set { localRotationValue = Normalize(value); } }
		public Vector3 localScale { get { return localScaleValue; } set { localScaleValue = value; } }

		public Vector3 position
		{
			get { return parentRef == null ? localPositionValue : parentRef.TransformPoint(localPositionValue); }
			set { localPositionValue = parentRef == null ? value : parentRef.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentRef == null ? localRotationValue : Mul(parentRef.rotation, localRotationValue); }
			set { localRotation = parentRef == null ? value : Mul(Inverse(parentRef.rotation), value); }
		}

		public Vector3 lossyScale
		{
			get { Vector3 s = localScaleValue; return parentRef == null ? s : Scale(parentRef.lossyScale, s); }
		}

		public Vector3 eulerAngles { get { return ToEuler(rotation); } set { rotation = FromEuler(value); } }
		public Vector3 localEulerAngles { get { return ToEuler(localRotationValue); } set { localRotation = FromEuler(value); } }

		public Vector3 forward { get { return Rotate(rotation, new Vector3(0f, 0f, 1f)); } set { rotation = LookRotation(value, new Vector3(0f, 1f, 0f)); } }
		public Vector3 up { get { return Rotate(rotation, new Vector3(0f, 1f, 0f)); } }
		public Vector3 right { get { return Rotate(rotation, new Vector3(1f, 0f, 0f)); } }

		/// <summary>Unity 4's setter keeps the world position, rotation and scale.</summary>
		public Transform parent
		{
			get { return parentRef; }
			set
			{
				if (value == parentRef) return;
				for (Transform t = value; t != null; t = t.parentRef) if (t == this) return;
				Vector3 p = position, s = lossyScale; Quaternion r = rotation;
				bool wasLive = gameObjectRef.activeInHierarchy && !gameObjectRef.IsAssetTree;
				AttachTo(value);
				position = p; rotation = r;
				Vector3 ps = value == null ? new Vector3(1f, 1f, 1f) : value.lossyScale;
				localScaleValue = new Vector3(ps.x != 0f ? s.x / ps.x : s.x, ps.y != 0f ? s.y / ps.y : s.y, ps.z != 0f ? s.z / ps.z : s.z);
				if (wasLive != (gameObjectRef.activeInHierarchy && !gameObjectRef.IsAssetTree)) Engine.Activate(gameObjectRef);
			}
		}

		internal void AttachTo(Transform newParent)
		{
			if (parentRef != null) parentRef.children.Remove(this);
			parentRef = newParent;
			if (newParent != null) newParent.children.Add(this);
		}

		public Transform root { get { Transform t = this; while (t.parentRef != null) t = t.parentRef; return t; } }

		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in current.children) if (!c.destroyed && c.gameObjectRef.name == part) { next = c; break; }
				if (next == null) return null;
				current = next;
			}
			return current;
		}
		public Transform FindChild(string name) { return Find(name); }

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = localPositionValue + Rotate(localRotationValue, Scale(localScaleValue, p));
			return parentRef == null ? local : parentRef.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = parentRef == null ? p : parentRef.InverseTransformPoint(p);
			return Unscale(localScaleValue, Rotate(Inverse(localRotationValue), inParent - localPositionValue));
		}

		public Vector3 TransformDirection(Vector3 d) { return Rotate(rotation, d); }
		public Vector3 InverseTransformDirection(Vector3 d) { return Rotate(Inverse(rotation), d); }

		public void LookAt(Transform target) { LookAt(target.position, new Vector3(0f, 1f, 0f)); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, new Vector3(0f, 1f, 0f)); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (Dot(d, d) > 1e-12f) rotation = LookRotation(d, worldUp);
		}

		/// <summary>Rotates by angle degrees about axis given in local space.</summary>
		public void Rotate(Vector3 axis, float angle) { localRotation = Mul(localRotationValue, AngleAxis(angle, axis)); }
		public void Rotate(Vector3 eulerAngles) { localRotation = Mul(localRotationValue, FromEuler(eulerAngles)); }

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = AngleAxis(angle, axis);
			position = point + Rotate(q, position - point);
			rotation = Mul(q, rotation);
		}
		// Unity 4's obsolete forms take radians: about a world axis, and about a local axis
		public void RotateAround(Vector3 axis, float angle) { rotation = Mul(AngleAxis(angle * 57.29578f, axis), rotation); }
		public void RotateAroundLocal(Vector3 axis, float angle) { Rotate(axis, angle * 57.29578f); }

		// Quaternion and vector helpers (kept here so that the transform math needs only the fields of Vector3/Quaternion)

		static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		static Vector3 Unscale(Vector3 s, Vector3 v) { return new Vector3(s.x != 0f ? v.x / s.x : 0f, s.y != 0f ? v.y / s.y : 0f, s.z != 0f ? v.z / s.z : 0f); }
		static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
		static Vector3 Unit(Vector3 v) { float m = (float)Math.Sqrt(Dot(v, v)); return m > 1e-9f ? new Vector3(v.x / m, v.y / m, v.z / m) : new Vector3(0f, 0f, 0f); }

		internal static Quaternion Mul(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		internal static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }

		static Quaternion Normalize(Quaternion q)
		{
			float m = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return m > 1e-9f ? new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m) : new Quaternion(0f, 0f, 0f, 1f);
		}

		internal static Vector3 Rotate(Quaternion q, Vector3 v)
		{
			// v' = v + 2w(u x v) + 2u x (u x v), u = (x, y, z)
			Vector3 u = new Vector3(q.x, q.y, q.z);
			Vector3 t = Cross(u, v) * 2f;
			return v + t * q.w + Cross(u, t);
		}

		static Quaternion AngleAxis(float degrees, Vector3 axis)
		{
			Vector3 a = Unit(axis);
			double half = degrees * Math.PI / 360.0;
			float s = (float)Math.Sin(half);
			return new Quaternion(a.x * s, a.y * s, a.z * s, (float)Math.Cos(half));
		}

		/// <summary>Unity's order: z about Z, then x about X, then y about Y.</summary>
		internal static Quaternion FromEuler(Vector3 e)
		{
			return Mul(Mul(AngleAxis(e.y, new Vector3(0f, 1f, 0f)), AngleAxis(e.x, new Vector3(1f, 0f, 0f))), AngleAxis(e.z, new Vector3(0f, 0f, 1f)));
		}

		internal static Vector3 ToEuler(Quaternion q)
		{
			float m12 = 2f * (q.y * q.z - q.w * q.x);
			double x, y, z;
			if (Math.Abs(m12) < 0.999999f)
			{
				x = Math.Asin(-m12);
				y = Math.Atan2(2f * (q.x * q.z + q.w * q.y), 1f - 2f * (q.x * q.x + q.y * q.y));
				z = Math.Atan2(2f * (q.x * q.y + q.w * q.z), 1f - 2f * (q.x * q.x + q.z * q.z));
			}
			else
			{
				x = m12 < 0f ? Math.PI / 2 : -Math.PI / 2;
				y = Math.Atan2(-2f * (q.x * q.z - q.w * q.y), 1f - 2f * (q.y * q.y + q.z * q.z));
				z = 0;
			}
			return new Vector3(Degrees(x), Degrees(y), Degrees(z));
		}

		static float Degrees(double radians)
		{
			double d = radians * 180.0 / Math.PI % 360.0;
			if (d < 0) d += 360.0;
			return (float)(Math.Abs(d - 360.0) < 1e-4 || Math.Abs(d) < 1e-4 ? 0.0 : d);
		}

		internal static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			Vector3 f = Unit(forward);
			Vector3 r = Unit(Cross(upwards, f));
			if (Dot(r, r) < 0.5f) r = Unit(Cross(Math.Abs(f.y) < 0.9f ? new Vector3(0f, 1f, 0f) : new Vector3(1f, 0f, 0f), f));
			Vector3 u = Cross(f, r);
			// rotation matrix columns r, u, f
			float m00 = r.x, m11 = u.y, m22 = f.z, trace = m00 + m11 + m22;
			Quaternion q;
			if (trace > 0f)
			{
				float s = (float)Math.Sqrt(trace + 1f) * 2f;
				q = new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, 0.25f * s);
			}
			else if (m00 > m11 && m00 > m22)
			{
				float s = (float)Math.Sqrt(1f + m00 - m11 - m22) * 2f;
				q = new Quaternion(0.25f * s, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s);
			}
			else if (m11 > m22)
			{
				float s = (float)Math.Sqrt(1f + m11 - m00 - m22) * 2f;
				q = new Quaternion((u.x + r.y) / s, 0.25f * s, (f.y + u.z) / s, (f.x - r.z) / s);
			}
			else
			{
				float s = (float)Math.Sqrt(1f + m22 - m00 - m11) * 2f;
				q = new Quaternion((f.x + r.z) / s, (f.y + u.z) / s, 0.25f * s, (r.y - u.x) / s);
			}
			return Normalize(q);
		}
	}
}
