// Stand-in for the Unity engine: plain physics (bodies, colliders, always-grounded wheels, layers, terrain).
using System.Collections.Generic;

namespace UnityEngine {
	public class Rigidbody : Component {
		[field: SerializeField] public float mass { get; set; } = 1f;
		[field: SerializeField] public Vector3 velocity { get; set; }
		[field: SerializeField] public Vector3 angularVelocity { get; set; }
		[field: SerializeField] public Vector3 centerOfMass { get; set; }
		[field: SerializeField] public bool isKinematic { get; set; }

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		// No force modes: every force is applied over one fixed step.
		public void AddForce(Vector3 force) {
			velocity += force * (Time.fixedDeltaTime / mass);
		}

		// No inertia tensor: torque is divided by the mass.
		public void AddTorque(Vector3 torque) {
			angularVelocity += torque * (Time.fixedDeltaTime / mass);
		}

		public void MovePosition(Vector3 position) { transform.position = position; }
		public void MoveRotation(Quaternion rotation) { transform.rotation = rotation; }
	}

	public class Collider : Component {
		[field: SerializeField] public bool enabled { get; set; } = true;

		// The first Rigidbody on this object or one of its parents.
		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body != null) return body;
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider {
		[field: SerializeField] public Vector3 center { get; set; }
		[field: SerializeField] public Vector3 size { get; set; } = Vector3.one;
	}

	public struct JointSpring {
		public float spring;
		public float damper;
		public float targetPosition;
	}

	public struct WheelFrictionCurve {
		public float extremumSlip { get; set; }
		public float extremumValue { get; set; }
		public float asymptoteSlip { get; set; }
		public float asymptoteValue { get; set; }
		public float stiffness { get; set; }
	}

	public struct WheelHit {
		public Vector3 normal { get; set; }
		public Vector3 point { get; set; }
		public float forwardSlip { get; set; }
		public float sidewaysSlip { get; set; }
		public float force { get; set; }
		public Collider collider { get; set; }
	}

	// A wheel that is always on the ground; Physics.Step turns its torques into body motion.
	public class WheelCollider : Collider {
		[field: SerializeField] public float radius { get; set; } = 0.5f;
		[field: SerializeField] public float mass { get; set; } = 20f;
		[field: SerializeField] public float suspensionDistance { get; set; } = 0.3f;
		[field: SerializeField] public JointSpring suspensionSpring { get; set; }
		[field: SerializeField] public WheelFrictionCurve forwardFriction { get; set; }
		[field: SerializeField] public WheelFrictionCurve sidewaysFriction { get; set; }
		[field: SerializeField] public Vector3 center { get; set; }
		[field: SerializeField] public float steerAngle { get; set; }
		[field: SerializeField] public float motorTorque { get; set; }
		[field: SerializeField] public float brakeTorque { get; set; }
		[field: SerializeField] public float wheelDampingRate { get; set; } = 0.25f;
		[field: SerializeField] public float forceAppPointDistance { get; set; }

		public bool isGrounded { get { return true; } }

		// The body's forward speed in wheel turns a minute.
		public float rpm {
			get {
				Rigidbody body = attachedRigidbody;
				if (body == null || radius <= 0f) return 0f;
				float v = Vector3.Dot(body.velocity, body.transform.forward);
				return v * 60f / (2f * Mathf.PI * radius);
			}
		}

		public bool GetGroundHit(out WheelHit hit) {
			Transform t = transform;
			hit = new WheelHit {
				normal = Vector3.up,
				point = t.position + t.rotation * center - t.up * radius,
				collider = this
			};
			return true;
		}

		public void GetWorldPose(out Vector3 pos, out Quaternion quat) {
			pos = transform.position;
			quat = transform.rotation;
		}
	}

	public struct ContactPoint {
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public ContactPoint(Vector3 point, Vector3 normal) { this.point = point; this.normal = normal; }
	}

	// What a host hands to OnCollisionEnter and the like.
	public class Collision {
		public Vector3 relativeVelocity { get; set; }
		public Collider collider { get; set; }
		public Rigidbody rigidbody { get; set; }
		public ContactPoint[] contacts { get; set; } = new ContactPoint[0];
		// As in the engine: the body's transform when the collider has one, else the collider's.
		public Transform transform { get { return rigidbody != null ? rigidbody.transform : collider != null ? collider.transform : null; } }
		public GameObject gameObject { get { Transform t = transform; return t != null ? t.gameObject : null; } }

		public Collision() { }
		public Collision(Collider collider, Vector3 relativeVelocity, params ContactPoint[] contacts) {
			this.collider = collider;
			this.relativeVelocity = relativeVelocity;
			this.contacts = contacts;
			rigidbody = collider != null ? collider.attachedRigidbody : null;
		}
	}

	public struct LayerMask {
		static readonly Dictionary<string, int> layers = new Dictionary<string, int> {
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
		};

		public int value { get; set; }

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

		// Built-in names keep their layers; any other name gets the next free user layer from 8 on.
		public static int NameToLayer(string layerName) {
			if (string.IsNullOrEmpty(layerName)) return -1;
			int layer;
			if (!layers.TryGetValue(layerName, out layer)) {
				for (layer = 8; layers.ContainsValue(layer); layer++) { }
				if (layer > 31) return -1;
				layers[layerName] = layer;
			}
			return layer;
		}
	}

	public static class Physics {
		// Enabled colliders on active scene objects, on the mask's layers, whose transform lies within radius.
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1) {
			List<Collider> hits = new List<Collider>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>()) {
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				if ((c.transform.position - position).sqrMagnitude <= radius * radius) hits.Add(c);
			}
			return hits.ToArray();
		}

		// One physics step, run by the frame loop after FixedUpdate.
		internal static void Step(float dt) {
			WheelCollider[] wheels = Object.FindObjectsOfType<WheelCollider>();
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>()) {
				if (body.isKinematic) continue;
				Transform t = body.transform;
				Vector3 forward = t.forward;
				Vector3 v = body.velocity;
				bool grounded = false;
				foreach (WheelCollider w in wheels) {
					if (!w.enabled || w.attachedRigidbody != body || w.radius <= 0f) continue;
					grounded = true;
					v += forward * (w.motorTorque / w.radius / body.mass * dt);
					// Braking slows the forward motion down to zero, never past it.
					float speed = Vector3.Dot(v, forward);
					float brake = Mathf.Min(Mathf.Abs(w.brakeTorque) / w.radius / body.mass * dt, Mathf.Abs(speed));
					v -= forward * (Mathf.Sign(speed) * brake);
				}
				// The ground carries a car on wheels: no motion along its up axis.
				if (grounded) v -= t.up * Vector3.Dot(v, t.up);
				body.velocity = v;
				t.position += v * dt;
				Vector3 av = body.angularVelocity;
				if (av.sqrMagnitude > 0f) t.rotation = Quaternion.AngleAxis(av.magnitude * dt * Mathf.Rad2Deg, av) * t.rotation;
			}
		}
	}

	// A flat terrain at its transform's height.
	public class Terrain : Behaviour {
		public static Terrain activeTerrain { get { return Object.FindObjectOfType<Terrain>(); } }

		public float SampleHeight(Vector3 worldPosition) { return transform.position.y; }
	}
}
