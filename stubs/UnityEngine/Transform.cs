// Stand-in of the Unity engine API (Transform: hierarchy and its position/rotation/scale math) for running the game without Unity.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Scale is multiplied axis by axis up the parent chain, so a rotated parent's scale lands on
	/// the wrong axes. Unity instead derives lossyScale from the world matrix, which takes rotation
	/// into account. The parent setter's scale fix-up inherits this difference.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		internal Transform parentRef;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPositionValue;
		Quaternion localRotationValue = new Quaternion(0f, 0f, 0f, 1f);
		Vector3 localScaleValue = new Vector3(1f, 1f, 1f);

		internal Transform() { }

		public Vector3 localPosition { get { return localPositionValue; } set { localPositionValue = value; } }
		public Quaternion localRotation { get { return localRotationValue; } set { localRotationValue = Quaternion.Normalize(value); } }
		public Vector3 localScale { get { return localScaleValue; } set { localScaleValue = value; } }

		public Vector3 position
		{
			get { return parentRef == null ? localPositionValue : parentRef.TransformPoint(localPositionValue); }
			set { localPositionValue = parentRef == null ? value : parentRef.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentRef == null ? localRotationValue : parentRef.rotation * localRotationValue; }
			set { localRotation = parentRef == null ? value : Quaternion.Inverse(parentRef.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			get { Vector3 s = localScaleValue; return parentRef == null ? s : Vector3.Scale(parentRef.lossyScale, s); }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotationValue.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value, Vector3.up); } }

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
			Vector3 local = localPositionValue + localRotationValue * Vector3.Scale(localScaleValue, p);
			return parentRef == null ? local : parentRef.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = parentRef == null ? p : parentRef.InverseTransformPoint(p);
			return Unscale(localScaleValue, Quaternion.Inverse(localRotationValue) * (inParent - localPositionValue));
		}

		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		public void LookAt(Transform target) { LookAt(target.position, new Vector3(0f, 1f, 0f)); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 d = worldPosition - position;
			if (Vector3.Dot(d, d) > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
		}

		/// <summary>Rotates by angle degrees about axis given in local space.</summary>
		public void Rotate(Vector3 axis, float angle) { localRotation = localRotationValue * Quaternion.AngleAxis(angle, axis); }

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		// Unity 4's obsolete forms take radians: about a world axis, and about a local axis
		public void RotateAround(Vector3 axis, float angle) { rotation = Quaternion.AngleAxis(angle * 57.29578f, axis) * rotation; }
		public void RotateAroundLocal(Vector3 axis, float angle) { Rotate(axis, angle * 57.29578f); }

		static Vector3 Unscale(Vector3 s, Vector3 v) { return new Vector3(s.x != 0f ? v.x / s.x : 0f, s.y != 0f ? v.y / s.y : 0f, s.z != 0f ? v.z / s.z : 0f); }
	}
}
