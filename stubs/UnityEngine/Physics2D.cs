// Stand-in for the Unity engine, not Unity's own code: plain 2D physics for the game's scripts.
// Bodies fall, take forces and drag; boxes that do not turn are tested against each other, solid
// ones push apart with friction, and trigger and collision messages are sent as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public enum RigidbodyConstraints2D {
		None = 0,
		FreezeRotation = 4
	}

	public class Rigidbody2D : Component {
		static readonly Vector2 gravity = new Vector2 (0, -9.81f);
		// Slows a body sliding along a solid, in units per second squared.
		const float friction = 4;
		internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)> ();
		public Vector2 velocity;
		public float drag, gravityScale = 1, mass = 1;
		public bool isKinematic;
		public RigidbodyConstraints2D constraints;
		Vector2 force;
		float torque, angularVelocity;

		public Vector2 position {
			get { return transform.position; }
			set { transform.position = value; }
		}

		public float rotation {
			get { return transform.rotation.angle; }
			set { transform.rotation.angle = value; }
		}

		public void AddForce (Vector2 f) {
			force = force + f;
		}

		public void AddTorque (float t) {
			torque += t;
		}

		internal static void Simulate () {
			float dt = Time.deltaTime;
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)> ();
			List<GameObject> active = Host.objects.Where (g => g.activeInHierarchy).ToList ();
			List<BoxCollider2D> boxes = active.SelectMany (g => g.components.OfType<BoxCollider2D> ()).ToList ();
			foreach (Rigidbody2D body in active.Select (g => g.GetComponent<Rigidbody2D> ()).Where (b => b != null).ToList ()) {
				if (body.isKinematic || !body.gameObject.activeInHierarchy) {
					continue;
				}
				body.velocity = (body.velocity + (gravity * body.gravityScale + body.force * (1 / body.mass)) * dt) * (1 / (1 + body.drag * dt));
				// A unit box turns about its centre with a moment of inertia of mass / 6.
				body.angularVelocity += body.torque / (body.mass / 6) * dt * 180 / (float)Math.PI;
				if (body.constraints == RigidbodyConstraints2D.None) {
					body.rotation += body.angularVelocity * dt;
				}
				body.position = body.position + body.velocity * dt;
				body.force = Vector2.zero;
				body.torque = 0;
				BoxCollider2D box = body.GetComponent<BoxCollider2D> ();
				foreach (BoxCollider2D other in boxes) {
					if (box == null || other.gameObject == body.gameObject || !other.gameObject.activeInHierarchy || !body.gameObject.activeInHierarchy) {
						continue;
					}
					Vector2 d = other.transform.position - body.transform.position;
					float overlapX = (box.size.x + other.size.x) / 2 - Math.Abs (d.x);
					float overlapY = (box.size.y + other.size.y) / 2 - Math.Abs (d.y);
					if (overlapX <= 0 || overlapY <= 0) {
						continue;
					}
					bool enter = !touching.Contains ((box, other));
					now.Add ((box, other));
					if (box.isTrigger || other.isTrigger) {
						Touch (box, other, enter ? "OnTriggerEnter2D" : null, "OnTriggerStay2D", box, other);
						continue;
					}
					body.PushOut (d, overlapX, overlapY, dt);
					Touch (box, other, enter ? "OnCollisionEnter2D" : null, "OnCollisionStay2D", new Collision2D (body.transform), new Collision2D (other.transform));
				}
			}
			touching = now;
		}

		// Out along the shallower axis; the speed into the solid stops and the sliding slows.
		void PushOut (Vector2 d, float overlapX, float overlapY, float dt) {
			Vector2 v = velocity;
			if (overlapX < overlapY) {
				position = position - new Vector2 (Math.Sign (d.x) * overlapX, 0);
				v.x = v.x * d.x > 0 ? 0 : v.x;
				v.y -= Math.Sign (v.y) * Math.Min (Math.Abs (v.y), friction * dt);
			} else {
				position = position - new Vector2 (0, Math.Sign (d.y) * overlapY);
				v.y = v.y * d.y > 0 ? 0 : v.y;
				v.x -= Math.Sign (v.x) * Math.Min (Math.Abs (v.x), friction * dt);
			}
			velocity = v;
			angularVelocity = 0;
		}

		// Each side gets what it touched: the other's collider, or a collision naming the other.
		static void Touch (Collider2D box, Collider2D other, string enter, string stay, object toOther, object toBody) {
			foreach (string message in new[] { enter, stay }.Where (m => m != null)) {
				Host.SendAll (box.gameObject, message, toBody);
				Host.SendAll (other.gameObject, message, toOther);
			}
		}
	}

	public class Collider2D : Behaviour {
		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2 (1, 1);
	}

	public class Collision2D {
		public Transform transform { get; private set; }

		internal Collision2D (Transform other) {
			transform = other;
		}
	}
}
