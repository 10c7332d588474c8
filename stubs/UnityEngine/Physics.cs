// Stand-in of the Unity engine API (Physics, colliders, Rigidbody, layers) for running the game without
// Unity. This is no physics engine: Physics.Raycast tests rays against the colliders' world bounds
// (axis-aligned boxes, nearest first, by layer mask); Rigidbody, Collision and the colliders hold their
// values, and forces change a body's velocity by a plain integration.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		// Unity's built-in layers; a project layer (set in the editor's tag manager) gets the next user
		// layer (8..31) the first time its name is asked for.
		static readonly Dictionary<string, int> layers = new Dictionary<string, int> {
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 } };

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			lock (layers)
			{
				int layer;
				if (layers.TryGetValue(layerName, out layer)) return layer;
				if (layers.Count >= 28) return -1;
				layer = 8 + layers.Count - 4;
				layers[layerName] = layer;
				return layer;
			}
		}
	}

	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32,
		FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
	}

	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; set; }
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

		static readonly bool[,] ignoredLayers = new bool[32, 32];

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			ignoredLayers[layer1, layer2] = ignoredLayers[layer2, layer1] = ignore;
		}

		/// <summary>Every hit of the ray on an enabled collider of an active object in the mask, nearest first.</summary>
		public static RaycastHit[] RaycastAll(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			var hits = new List<RaycastHit>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider c = (Collider)o;
				RaycastHit hit;
				if (c.enabled && ((1 << c.gameObject.layer) & layerMask) != 0 && c.Raycast(ray, out hit, distance)) hits.Add(hit);
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] hits = RaycastAll(ray, distance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// The collider's shape in its own space, as a box (center, size).
		internal virtual void LocalBox(out Vector3 center, out Vector3 size) { center = Vector3.zero; size = Vector3.zero; }

		/// <summary>The world-space axis-aligned box around the collider (position, rotation and scale of its transform).</summary>
		public Bounds bounds
		{
			get
			{
				Vector3 center, size;
				LocalBox(out center, out size);
				Vector3 e = size * 0.5f;
				Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
				return b;
			}
		}

		/// <summary>The ray's hit on this collider's bounds; as in Unity, a ray that starts inside does not hit it.</summary>
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			Bounds b = bounds;
			float d;
			if (b.Contains(ray.origin) || !b.IntersectRay(ray, out d) || d > distance) return false;
			Vector3 p = ray.GetPoint(d), mn = b.min, mx = b.max;
			int axis = 0; float best = float.MaxValue, sign = -1f;
			for (int i = 0; i < 3; i++)
			{
				float toMin = Math.Abs(p[i] - mn[i]), toMax = Math.Abs(p[i] - mx[i]);
				if (toMin < best) { best = toMin; axis = i; sign = -1f; }
				if (toMax < best) { best = toMax; axis = i; sign = 1f; }
			}
			Vector3 normal = Vector3.zero;
			normal[axis] = sign;
			hitInfo = new RaycastHit { point = p, normal = normal, distance = d, collider = this };
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = new Vector3(1f, 1f, 1f);
		internal override void LocalBox(out Vector3 c, out Vector3 s) { c = center; s = size; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f, drag;
		public bool isKinematic, useGravity = true;
		public RigidbodyConstraints constraints;

		// The velocity change of a force in the given mode over one physics step.
		Vector3 Change(Vector3 force, ForceMode mode)
		{
			float m = mass > 0f ? mass : 1f;
			switch (mode)
			{
				case ForceMode.Force: return force * (Time.fixedDeltaTime / m);
				case ForceMode.Acceleration: return force * Time.fixedDeltaTime;
				case ForceMode.Impulse: return force / m;
				default: return force;
			}
		}

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic) return;
			velocity += Change(force, mode);
		}
	}

	public struct ContactPoint
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
	}

	public class Collision
	{
		public Vector3 relativeVelocity { get; set; }
		public ContactPoint[] contacts { get; set; }
		public Collision() { contacts = new ContactPoint[0]; }
	}
}
