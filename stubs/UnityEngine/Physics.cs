// Stand-in for the Unity engine (not the engine itself): bodies and colliders, in two dimensions.
using System;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	// A box of half extents Half with its edges rounded by Radius, in world space.
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;

		internal virtual Vector3 Half { get { return Vector3.zero; } }
		internal virtual float Radius { get { return 0f; } }

		internal bool Overlaps(Collider other)
		{
			Vector3 apart = transform.position + center - other.transform.position - other.center;
			float x = Math.Max(0f, Math.Abs(apart.x) - Half.x - other.Half.x);
			float y = Math.Max(0f, Math.Abs(apart.y) - Half.y - other.Half.y);
			return x * x + y * y <= (Radius + other.Radius) * (Radius + other.Radius);
		}

		// The nearest Rigidbody up the parents, or null.
		internal Rigidbody Body()
		{
			Rigidbody body = null;
			for (Transform t = transform; body == null && t != null; t = t.parent)
				body = t.GetComponent<Rigidbody>();
			return body;
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override float Radius { get { return radius; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1f, 1f, 1f);
		internal override Vector3 Half { get { return size * 0.5f; } }

		internal bool Contains(Vector3 point)
		{
			Vector3 apart = point - transform.position - center;
			return Math.Abs(apart.x) <= Half.x && Math.Abs(apart.y) <= Half.y;
		}
	}

	public class Collision
	{
		internal Collision(Collider collider) { this.collider = collider; }
		public Collider collider { get; }
	}

	public struct RaycastHit
	{
	}
}
