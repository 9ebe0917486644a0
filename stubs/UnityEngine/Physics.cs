// A stand-in for the Unity engine (not the engine): 2D physics with boxes only, written from the
// project's calls. No rotation, friction or bounce; two moving bodies are not pushed apart.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float gravityScale = 1f;
		public bool fixedAngle;
		internal Vector2 force;
		internal float torque;

		/// <summary>
		/// The force is added to velocity times the step, as for a mass of 1. No mass can be set,
		/// whereas Unity divides by the body's mass.
		/// </summary>
		public void AddForce(Vector2 add) { force += add; }
		public void AddTorque(float add) { torque += add; }
	}

	public class PlatformEffector2D : Component {
		public int colliderMask = -1;
	}

	public class Collision2D {
		public GameObject gameObject;
		public Collider2D collider;
	}

	public class Collider2D : Component {
		public Vector2 offset;
		public bool isTrigger;
		internal float bottomBeforeStep;

		internal virtual Vector2 Size { get { return Vector2.zero; } }

		/// <summary>The nearest Rigidbody2D on this object or an ancestor; none makes the collider static.</summary>
		internal Rigidbody2D body {
			get {
				for(Transform t = transform; t != null; t = t.parent) {
					Rigidbody2D found = t.gameObject.GetComponent<Rigidbody2D>();
					if(found != null) {
						return found;
					}
				}
				return null;
			}
		}

		// The world box: min and max corners.
		internal Vector2 min { get { return Centre - Half; } }
		internal Vector2 max { get { return Centre + Half; } }
		Vector2 Centre { get { return transform.position + Vector3.Scale(transform.lossyScale, offset); } }
		Vector2 Half {
			get {
				Vector3 scale = transform.lossyScale;
				return new Vector2(Math.Abs(Size.x * scale.x), Math.Abs(Size.y * scale.y)) * 0.5f;
			}
		}

		internal bool Near(Collider2D other) {
			return min.x <= other.max.x + 0.01f && other.min.x <= max.x + 0.01f && min.y <= other.max.y + 0.01f && other.min.y <= max.y + 0.01f;
		}

		/// <summary>
		/// This tests the current boxes with a 0.01 margin, where Unity reports contacts found in
		/// its last physics step.
		/// </summary>
		public bool IsTouching(Collider2D other) {
			return !IsGone && !other.IsGone && gameObject.activeInHierarchy && other.gameObject.activeInHierarchy && Physics2D.Meet(this, other) && Near(other);
		}

		public bool IsTouchingLayers(int layerMask = -1) {
			return Engine.Live().SelectMany(g => g.components.OfType<Collider2D>())
				.Any(c => (layerMask & 1 << c.gameObject.layer) != 0 && c.body != body && IsTouching(c));
		}
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1f, 1f);
		internal override Vector2 Size { get { return size; } }
	}

	public static class Physics2D {
		static bool[,] ignored = new bool[32, 32];
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		internal static void Reset() {
			ignored = new bool[32, 32];
			touching.Clear();
		}

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) {
			ignored[layer1, layer2] = ignore;
			ignored[layer2, layer1] = ignore;
		}

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask) {
			return Engine.Live().SelectMany(g => g.components.OfType<Collider2D>()).Where(c => (layerMask & 1 << c.gameObject.layer) != 0
				&& new Vector2(Math.Max(Math.Max(c.min.x - point.x, point.x - c.max.x), 0f), Math.Max(Math.Max(c.min.y - point.y, point.y - c.max.y), 0f)).magnitude <= radius).ToArray();
		}

		/// <summary>Two colliders meet when their layers are not ignored and any platform lets the other through.</summary>
		internal static bool Meet(Collider2D a, Collider2D b) {
			return !ignored[a.gameObject.layer, b.gameObject.layer] && Admits(a, b) && Admits(b, a);
		}

		// A platform meets only bodies on its mask's layers that come from above and are not rising.
		static bool Admits(Collider2D platform, Collider2D other) {
			PlatformEffector2D effector = platform.GetComponent<PlatformEffector2D>();
			Rigidbody2D otherBody = other.body;
			return effector == null || platform.body != null || otherBody != null && (effector.colliderMask & 1 << other.gameObject.layer) != 0
				&& other.bottomBeforeStep >= platform.max.y - 0.01f && otherBody.velocity.y <= 0f;
		}

		/// <summary>One step: forces and gravity into velocity, velocity into position, static solids push out, and new contacts are told.</summary>
		internal static void Step(List<GameObject> live) {
			List<Collider2D> colliders = live.SelectMany(g => g.components.OfType<Collider2D>()).ToList();
			foreach(Collider2D c in colliders) {
				c.bottomBeforeStep = c.min.y;
			}
			foreach(Rigidbody2D b in live.SelectMany(g => g.components.OfType<Rigidbody2D>()).ToList()) {
				b.velocity += (b.force + new Vector2(0f, -9.81f) * b.gravityScale) * Time.deltaTime;
				b.force = Vector2.zero;
				b.transform.position += (Vector3)(b.velocity * Time.deltaTime);
			}

			var bodies = colliders.ToDictionary(c => c, c => c.body);
			foreach(Collider2D c in colliders.Where(c => bodies[c] != null && !c.isTrigger)) {
				foreach(Collider2D solid in colliders.Where(s => bodies[s] == null && !s.isTrigger)) {
					if(c.Near(solid) && Meet(c, solid)) {
						PushOut(c, solid, bodies[c]);
					}
				}
			}

			var now = new HashSet<(Collider2D, Collider2D)>();
			var entered = new List<(Collider2D, Collider2D)>();
			for(int i = 0; i < colliders.Count; i++) {
				for(int j = i + 1; j < colliders.Count; j++) {
					Collider2D a = colliders[i], b = colliders[j];
					if(bodies[a] != bodies[b] && a.Near(b) && Meet(a, b)) {
						now.Add((a, b));
						if(!touching.Contains((a, b))) {
							entered.Add((a, b));
						}
					}
				}
			}
			touching = now;
			foreach(var (a, b) in entered) {
				Tell(a, b, bodies);
				Tell(b, a, bodies);
			}
		}

		static void PushOut(Collider2D c, Collider2D solid, Rigidbody2D body) {
			float overlapX = Math.Min(c.max.x, solid.max.x) - Math.Max(c.min.x, solid.min.x);
			float overlapY = Math.Min(c.max.y, solid.max.y) - Math.Max(c.min.y, solid.min.y);
			if(overlapX <= 0f || overlapY <= 0f) {
				return;
			}
			Vector2 push;
			if(overlapX < overlapY) {
				push = new Vector2(c.min.x + c.max.x < solid.min.x + solid.max.x ? -overlapX : overlapX, 0f);
				if(push.x * body.velocity.x < 0f) {
					body.velocity.x = 0f;
				}
			} else {
				push = new Vector2(0f, c.min.y + c.max.y < solid.min.y + solid.max.y ? -overlapY : overlapY);
				if(push.y * body.velocity.y < 0f) {
					body.velocity.y = 0f;
				}
			}
			body.transform.position += (Vector3)push;
		}

		// Messages go to the collider's object and, when different, its body's object.
		static void Tell(Collider2D self, Collider2D other, Dictionary<Collider2D, Rigidbody2D> bodies) {
			bool trigger = self.isTrigger || other.isTrigger;
			object arg = trigger ? (object)other : new Collision2D { collider = other, gameObject = (bodies[other]?.gameObject ?? other.gameObject) };
			GameObject bodyObject = bodies[self]?.gameObject;
			foreach(GameObject g in new[] { self.gameObject, bodyObject }.Where(g => g != null).Distinct().ToList()) {
				foreach(MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList()) {
					if(!m.IsGone && g.activeInHierarchy) {
						Engine.Send(m, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", arg);
					}
				}
			}
		}
	}
}
