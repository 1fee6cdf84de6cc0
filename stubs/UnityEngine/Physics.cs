// Stand-in for the Unity engine (not Unity's code): plain physics. Colliders are axis-aligned boxes;
// rays, resting on what lies below and trigger entry are all that is simulated.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public abstract class Collider : Behaviour
	{
		public bool isTrigger;
		public Vector3 center;
		internal abstract Vector3 Extent { get; }
		internal Vector3 Min(Vector3 at) { return at + center - Extent / 2; }
		internal Vector3 Max(Vector3 at) { return at + center + Extent / 2; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 Extent { get { return size; } }
	}

	/// <summary>An upright box radius wide and height high.</summary>
	public class CharacterController : Collider
	{
		public float height = 2, radius = 0.5f;
		internal override Vector3 Extent { get { return new Vector3(radius * 2, height, radius * 2); } }

		/// <summary>Moves, and comes to rest on top of a solid collider that the move would pass into from above.</summary>
		public void Move(Vector3 motion)
		{
			Vector3 from = transform.position, to = from + motion;
			float bottom = Min(from).y, target = Min(to).y;
			foreach (Collider c in Physics.Colliders().Where(c => !c.isTrigger && c.transform.Root() != transform.Root()))
			{
				Vector3 min = c.Min(c.transform.position), max = c.Max(c.transform.position);
				if (Min(to).x < max.x && Max(to).x > min.x && Min(to).z < max.z && Max(to).z > min.z
					&& bottom >= max.y - 0.01f && target < max.y) target = max.y;
			}
			to.y = target + Extent.y / 2 - center.y;
			transform.position = to;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;
		static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

		internal static Transform Root(this Transform t) { return t.parent == null ? t : t.parent.Root(); }

		internal static List<Collider> Colliders()
		{
			return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<Collider>().Where(c => c.enabled).ToList();
		}

		public static bool Raycast(Ray ray, float distance)
		{
			RaycastHit hit;
			return Raycast(ray, out hit, distance);
		}

		/// <summary>The nearest box the ray enters within the distance, on a layer of the mask; boxes the ray starts inside are left out.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask = DefaultRaycastLayers)
		{
			hit = new RaycastHit { distance = float.MaxValue };
			foreach (Collider c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Vector3 min = c.Min(c.transform.position), max = c.Max(c.transform.position);
				float near = float.MinValue, far = float.MaxValue;
				for (int axis = 0; axis < 3; axis++)
				{
					float o = Get(ray.origin, axis), d = Get(ray.direction, axis), lo = Get(min, axis), hi = Get(max, axis);
					if (System.Math.Abs(d) < 1e-7f)
					{
						if (o < lo || o > hi) far = float.MinValue;
						continue;
					}
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					near = System.Math.Max(near, System.Math.Min(t1, t2));
					far = System.Math.Min(far, System.Math.Max(t1, t2));
				}
				if (near <= far && near >= 0 && near <= distance && near < hit.distance)
					hit = new RaycastHit { collider = c, distance = near };
			}
			return hit.collider != null;
		}

		static float Get(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }

		static bool Overlap(Collider a, Collider b)
		{
			Vector3 amin = a.Min(a.transform.position), amax = a.Max(a.transform.position);
			Vector3 bmin = b.Min(b.transform.position), bmax = b.Max(b.transform.position);
			return amin.x < bmax.x && amax.x > bmin.x && amin.y < bmax.y && amax.y > bmin.y && amin.z < bmax.z && amax.z > bmin.z;
		}

		/// <summary>Where a trigger and another collider of another object begin to overlap, both get OnTriggerEnter.</summary>
		internal static void Step()
		{
			List<Collider> all = Colliders();
			var now = new HashSet<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if ((a.isTrigger || b.isTrigger) && a.transform.Root() != b.transform.Root() && Overlap(a, b))
						now.Add(new KeyValuePair<Collider, Collider>(a, b));
				}
			foreach (KeyValuePair<Collider, Collider> pair in now.Where(p => !touching.Contains(p)).ToList())
			{
				if (!pair.Key.destroyed) Engine.Send(pair.Key.gameObject, "OnTriggerEnter", pair.Value);
				if (!pair.Value.destroyed) Engine.Send(pair.Value.gameObject, "OnTriggerEnter", pair.Key);
			}
			touching = now;
		}
	}
}
