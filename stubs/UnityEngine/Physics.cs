// Stand-in for the Unity engine: colliders, Rigidbody (values only, no simulation) and Physics.Raycast
// against each collider's box (BoxCollider center/size, any other collider a unit box) in world space.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		internal virtual Vector3 BoxCenter => Vector3.zero;
		internal virtual Vector3 BoxSize => Vector3.one;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		internal override Vector3 BoxCenter => center;
		internal override Vector3 BoxSize => size;
	}

	public class MeshCollider : Collider { }

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public float mass { get; set; } = 1;
	}

	public struct Ray
	{
		Vector3 directionValue;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; directionValue = direction.normalized; }
		public Vector3 origin { get; set; }
		public Vector3 direction { get => directionValue; set => directionValue = value.normalized; }
		public Vector3 GetPoint(float distance) => origin + directionValue * distance;
		public override string ToString() => "Origin: " + origin + ", Dir: " + directionValue;
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform => collider?.transform;
		public Rigidbody rigidbody => collider?.rigidbody;
	}

	public static class Physics
	{
		/// <summary>Colliders on this layer (Ignore Raycast) are not hit, as with Unity's default mask.</summary>
		const int IgnoreRaycastLayer = 2;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) => Raycast(ray.origin, ray.direction, out hitInfo, distance);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray.origin, ray.direction, out hitInfo, Mathf.Infinity);
		/// <summary>The nearest enabled collider of an active scene object whose box the ray enters within distance.
		/// A ray that starts inside a box does not hit it.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			direction = direction.normalized;
			float best = distance;
			bool hit = false;
			foreach (var g in Engine.SceneObjects())
			{
				if (g.layer == IgnoreRaycastLayer || !g.activeInHierarchy) continue;
				foreach (var c in g.components)
				{
					if (!(c is Collider col) || !col.enabled) continue;
					Transform t = g.transform;
					Vector3 scale = t.lossyScale, size = Vector3.Scale(scale, col.BoxSize);
					Vector3 half = new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z)) / 2;
					Quaternion inverse = Quaternion.Inverse(t.rotation);
					Vector3 center = t.position + t.rotation * Vector3.Scale(scale, col.BoxCenter);
					Vector3 o = inverse * (origin - center), d = inverse * direction;
					if (!Enter(o, d, half, out float enter, out Vector3 normal) || enter > best) continue;
					best = enter;
					hit = true;
					hitInfo = new RaycastHit { collider = col, distance = enter, point = origin + direction * enter, normal = t.rotation * normal };
				}
			}
			return hit;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) => Raycast(origin, direction, out hitInfo, Mathf.Infinity);

		/// <summary>Slab test of a ray against a box centred on the origin; the distance where it enters.</summary>
		static bool Enter(Vector3 o, Vector3 d, Vector3 half, out float enter, out Vector3 normal)
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			normal = Vector3.zero;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { half.x, half.y, half.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ds[i]) < 1e-9f) { if (os[i] < -hs[i] || os[i] > hs[i]) { enter = 0; return false; } continue; }
				float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
				if (t1 > t2) (t1, t2) = (t2, t1);
				if (t1 > near)
				{
					near = t1;
					var n = new float[3];
					n[i] = ds[i] > 0 ? -1 : 1;
					normal = new Vector3(n[0], n[1], n[2]);
				}
				far = Math.Min(far, t2);
			}
			enter = near;
			return near <= far && near >= 0;
		}
	}
}
