// Stand-in for the Unity engine: colliders (triggers only, checked by the frame loop), a rigidbody that holds its settings
// and the layer collision matrix.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// The layer pairs whose colliders never meet (the project's physics settings).
	public static class Physics
	{
		internal static readonly HashSet<int> ignored = new HashSet<int>();

		public static void IgnoreLayerCollision (int layer1, int layer2)
		{
			ignored.Add(Pair(layer1, layer2));
		}

		internal static bool Meet (int layer1, int layer2)
		{
			return !ignored.Contains(Pair(layer1, layer2));
		}

		static int Pair (int a, int b)
		{
			return Math.Min(a, b) * 32 + Math.Max(a, b);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// The world-space shape: a sphere, or an axis-aligned box given by its half size.
		internal virtual void Shape (out Vector3 centre, out Vector3 half, out float radius)
		{
			centre = transform.position;
			half = Vector3.zero;
			radius = -1;
		}

		internal static bool Overlap (Vector3 ca, Vector3 ha, float ra, Vector3 cb, Vector3 hb, float rb)
		{
			if (ra >= 0 && rb >= 0)
				return Vector3.Distance(ca, cb) <= ra + rb;
			if (ra < 0 && rb < 0)
				return Math.Abs(ca.x - cb.x) <= ha.x + hb.x && Math.Abs(ca.y - cb.y) <= ha.y + hb.y && Math.Abs(ca.z - cb.z) <= ha.z + hb.z;
			if (ra < 0)
				return SphereBox(cb, rb, ca, ha);
			return SphereBox(ca, ra, cb, hb);
		}

		static bool SphereBox (Vector3 c, float r, Vector3 bc, Vector3 bh)
		{
			var closest = new Vector3(Clamp(c.x, bc.x - bh.x, bc.x + bh.x), Clamp(c.y, bc.y - bh.y, bc.y + bh.y), Clamp(c.z, bc.z - bh.z, bc.z + bh.z));
			return Vector3.Distance(c, closest) <= r;
		}

		static float Clamp (float v, float min, float max)
		{
			return v < min ? min : v > max ? max : v;
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		public Vector3 center;

		internal override void Shape (out Vector3 centre, out Vector3 half, out float r)
		{
			Vector3 s = transform.LossyScale;
			centre = transform.TransformPoint(center);
			half = Vector3.zero;
			r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		/// <summary>
		/// The box is axis-aligned and centred on the transform: unlike Unity's BoxCollider, it
		/// ignores rotation and has no center offset.
		/// </summary>
		internal override void Shape (out Vector3 centre, out Vector3 half, out float radius)
		{
			Vector3 s = transform.LossyScale;
			centre = transform.position;
			half = new Vector3(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2, Math.Abs(size.z * s.z) / 2);
			radius = -1;
		}
	}

	public class Collision
	{
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
	}

	public enum RigidbodyConstraints
	{
		FreezeAll = 126
	}

	public enum RigidbodyInterpolation
	{
		Interpolate = 1
	}

	public enum CollisionDetectionMode
	{
		Discrete
	}

	/// <summary>
	/// This only holds settings: nothing here applies gravity or moves the body, unlike Unity's
	/// physics step.
	/// </summary>
	public class Rigidbody : Component
	{
		public RigidbodyConstraints constraints;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyInterpolation interpolation;
		public CollisionDetectionMode collisionDetectionMode;
	}
}
