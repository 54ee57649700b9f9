// Stand-in for the Unity 4 engine's physics (UnityEngine.Physics, Rigidbody, SphereCollider),
// written here from what the game's scripts call; not the engine's code. Spheres are the only
// colliders; a body moves by its velocity and does not bounce.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool isKinematic;
	}

	public class SphereCollider : Component {
		public Vector3 center;
		public float radius = 0.5f;
		internal Vector3 worldCenter => transform.position + transform.rotation * center;
	}

	public struct RaycastHit {
		public float distance;
		public SphereCollider collider;
	}

	public struct ContactPoint { }

	public class Collision {
		public SphereCollider collider;
		public ContactPoint[] contacts;
	}

	public static class Physics {
		internal static readonly HashSet<(SphereCollider, SphereCollider)> contacts = new HashSet<(SphereCollider, SphereCollider)>();

		/// <summary>The nearest sphere along the ray; a sphere that holds the origin is passed over.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity) {
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			foreach (SphereCollider s in Engine.Live<SphereCollider>()) {
				Vector3 toCenter = s.worldCenter - origin;
				float along = Vector3.Dot(toCenter, d);
				float offSquared = Vector3.Dot(toCenter, toCenter) - along * along;
				if (toCenter.magnitude <= s.radius || along < 0 || offSquared > s.radius * s.radius) continue;
				float t = along - (float)System.Math.Sqrt(s.radius * s.radius - offSquared);
				if (t <= distance && (hitInfo.collider == null || t < hitInfo.distance))
					hitInfo = new RaycastHit { distance = t, collider = s };
			}
			return hitInfo.collider != null;
		}

		/// <summary>
		/// Moves the bodies, then sends OnCollisionEnter and OnCollisionExit to both objects when two
		/// spheres of different objects, one of them with a Rigidbody, start and stop touching.
		/// </summary>
		internal static void Step() {
			foreach (Rigidbody body in Engine.Live<Rigidbody>().Where(b => !b.isKinematic))
				body.transform.position += body.velocity * Time.deltaTime;
			List<SphereCollider> all = Engine.Live<SphereCollider>();
			HashSet<(SphereCollider, SphereCollider)> touching = new HashSet<(SphereCollider, SphereCollider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++) {
					SphereCollider a = all[i], b = all[j];
					if ((a.rigidbody || b.rigidbody) && a.transform.root != b.transform.root
						&& Vector3.Distance(a.worldCenter, b.worldCenter) < a.radius + b.radius)
						touching.Add((a, b));
				}
			foreach (var (a, b) in touching.Except(contacts).ToList()) Touch("OnCollisionEnter", a, b);
			foreach (var (a, b) in contacts.Except(touching).ToList()) Touch("OnCollisionExit", a, b);
			contacts.Clear();
			contacts.UnionWith(touching);
		}

		static void Touch(string message, SphereCollider a, SphereCollider b) {
			if (a) a.gameObject.SendMessage(message, new Collision { collider = b, contacts = new ContactPoint[1] });
			if (b) b.gameObject.SendMessage(message, new Collision { collider = a, contacts = new ContactPoint[1] });
		}
	}
}
