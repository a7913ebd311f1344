// Stand-in for UnityEngine.Physics: raycasts, linecasts and sphere overlaps against the colliders' world boxes, ignored pairs, gravity,
// and the fixed step that moves rigidbodies, sends trigger and collision messages and pushes bodies out of solid boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Physics
	{
		// Every layer but 2, "Ignore Raycast".
		const int defaultRaycastLayers = ~(1 << 2);

		static Vector3 gravityValue = new Vector3(0f, -9.81f, 0f);
		static HashSet<long> ignoredPairs = new HashSet<long>();
		// Overlapping pairs of the last step: pair key → (collider, collider, trigger).
		static Dictionary<long, Pair> touching = new Dictionary<long, Pair>();

		class Pair
		{
			public Collider a;
			public Collider b;
			public bool trigger;
		}

		public static Vector3 gravity
		{
			get { return gravityValue; }
			set { gravityValue = value; }
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2)
		{
			IgnoreCollision(collider1, collider2, true);
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
		{
			if (collider1 == null || collider2 == null) return;
			if (ignore) ignoredPairs.Add(Key(collider1, collider2));
			else ignoredPairs.Remove(Key(collider1, collider2));
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = defaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			float length = direction.magnitude;
			if (length < 1e-12f) return false;
			Vector3 dir = direction / length;
			bool found = false;
			float best = maxDistance;
			foreach (Collider c in LiveColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Vector3 min, max, normal;
				float t;
				c.HostWorldBox(out min, out max);
				if (!RayBox(origin, dir, min, max, best, out t, out normal)) continue;
				found = true;
				best = t;
				hitInfo = new RaycastHit();
				hitInfo.point = origin + dir * t;
				hitInfo.normal = normal;
				hitInfo.distance = t;
				hitInfo.collider = c;
			}
			return found;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = defaultRaycastLayers)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		}

		public static bool Linecast(Vector3 start, Vector3 end, int layerMask = defaultRaycastLayers)
		{
			RaycastHit hitInfo;
			return Linecast(start, end, out hitInfo, layerMask);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = defaultRaycastLayers)
		{
			Vector3 d = end - start;
			return Raycast(start, d, out hitInfo, d.magnitude, layerMask);
		}

		// Colliders whose box comes within radius of position.
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in LiveColliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Vector3 min, max;
				c.HostWorldBox(out min, out max);
				Vector3 p = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
				if ((p - position).sqrMagnitude <= radius * radius) found.Add(c);
			}
			return found.ToArray();
		}

		// One fixed step, called by the Host after FixedUpdate.
		internal static void HostStep(float dt)
		{
			if (dt <= 0f) return;
			foreach (Object o in Object.FindObjectsOfType(typeof(Rigidbody)))
				((Rigidbody)o).HostIntegrate(dt);

			List<Collider> cols = LiveColliders();
			int n = cols.Count;
			Vector3[] mins = new Vector3[n];
			Vector3[] maxs = new Vector3[n];
			Rigidbody[] bodies = new Rigidbody[n];
			HashSet<int> live = new HashSet<int>();
			for (int i = 0; i < n; i++)
			{
				cols[i].HostWorldBox(out mins[i], out maxs[i]);
				Rigidbody body = cols[i].attachedRigidbody;
				bodies[i] = body != null ? body : null; // a destroyed body counts as none
				live.Add(cols[i].GetInstanceID());
			}

			Dictionary<long, Pair> now = new Dictionary<long, Pair>();
			List<KeyValuePair<Collider, KeyValuePair<string, object>>> messages = new List<KeyValuePair<Collider, KeyValuePair<string, object>>>();
			for (int i = 0; i < n; i++)
			{
				for (int j = i + 1; j < n; j++)
				{
					Collider a = cols[i], b = cols[j];
					Rigidbody ra = bodies[i], rb = bodies[j];
					bool trigger = a.isTrigger || b.isTrigger;
					if (ra != null && ReferenceEquals(ra, rb)) continue;
					// Triggers pass here with no rigidbody at all, and a kinematic body against a
					// static or kinematic collider passes too, so those pairs get messages in this
					// stub. Unity sends none for a trigger pair without any rigidbody, nor for
					// those kinematic pairs.
					if (!trigger && ra == null && rb == null) continue;
					if (!Overlap(mins[i], maxs[i], mins[j], maxs[j])) continue;
					long key = Key(a, b);
					if (ignoredPairs.Contains(key)) continue;
					Pair before;
					string phase = touching.TryGetValue(key, out before) && before.trigger == trigger ? "Stay" : "Enter";
					Pair pair = new Pair();
					pair.a = a;
					pair.b = b;
					pair.trigger = trigger;
					now[key] = pair;
					if (trigger)
					{
						Queue(messages, a, "OnTrigger" + phase, b);
						Queue(messages, b, "OnTrigger" + phase, a);
						continue;
					}

					// Shortest way out of b for a: the axis and side with the least overlap.
					Vector3 normal = Vector3.zero;
					float depth = float.PositiveInfinity;
					for (int k = 0; k < 3; k++)
					{
						Vector3 axis = Vector3.zero;
						axis[k] = 1f;
						if (maxs[j][k] - mins[i][k] < depth)
						{
							depth = maxs[j][k] - mins[i][k];
							normal = axis;
						}
						if (maxs[i][k] - mins[j][k] < depth)
						{
							depth = maxs[i][k] - mins[j][k];
							normal = -axis;
						}
					}
					depth = Mathf.Max(depth, 0f);
					Vector3 lo = new Vector3(Mathf.Max(mins[i].x, mins[j].x), Mathf.Max(mins[i].y, mins[j].y), Mathf.Max(mins[i].z, mins[j].z));
					Vector3 hi = new Vector3(Mathf.Min(maxs[i].x, maxs[j].x), Mathf.Min(maxs[i].y, maxs[j].y), Mathf.Min(maxs[i].z, maxs[j].z));
					// There is one contact, at the centre of the boxes' overlap: boxes spanning
					// 0..2 and 1..3 on x give x = 1.5. Unity reports points on the real collider
					// shapes, often several.
					Vector3 point = (lo + hi) * 0.5f;
					Queue(messages, a, "OnCollision" + phase, MakeCollision(a, ra, b, rb, point, normal, true));
					Queue(messages, b, "OnCollision" + phase, MakeCollision(b, rb, a, ra, point, -normal, true));

					// Only the penetration and the approaching normal speed are taken out. Two
					// moving bodies split the depth evenly and end with one mass-weighted normal
					// speed, with no friction or bounce, unlike Unity, which applies physic
					// materials.
					bool movesA = ra != null && !ra.isKinematic;
					bool movesB = rb != null && !rb.isKinematic;
					if (movesA && movesB)
					{
						Push(ra, normal * (depth * 0.5f), bodies, mins, maxs);
						Push(rb, normal * (-depth * 0.5f), bodies, mins, maxs);
						float va = Vector3.Dot(ra.velocity, normal), vb = Vector3.Dot(rb.velocity, normal);
						if (va < vb)
						{
							float ma = Mathf.Max(ra.mass, 1e-7f), mb = Mathf.Max(rb.mass, 1e-7f);
							float common = (ma * va + mb * vb) / (ma + mb);
							ra.velocity += normal * (common - va);
							rb.velocity += normal * (common - vb);
						}
					}
					else if (movesA)
					{
						Push(ra, normal * depth, bodies, mins, maxs);
						float va = Vector3.Dot(ra.velocity, normal);
						if (va < 0f) ra.velocity -= normal * va;
					}
					else if (movesB)
					{
						Push(rb, normal * -depth, bodies, mins, maxs);
						float vb = Vector3.Dot(rb.velocity, normal);
						if (vb > 0f) rb.velocity -= normal * vb;
					}
				}
			}

			// Pairs that stopped touching while both colliders are still in play get Exit (sent first); gone ones are dropped.
			List<KeyValuePair<Collider, KeyValuePair<string, object>>> exits = new List<KeyValuePair<Collider, KeyValuePair<string, object>>>();
			foreach (KeyValuePair<long, Pair> entry in touching)
			{
				Pair current;
				if (now.TryGetValue(entry.Key, out current) && current.trigger == entry.Value.trigger) continue;
				Collider a = entry.Value.a, b = entry.Value.b;
				if (!live.Contains(a.GetInstanceID()) || !live.Contains(b.GetInstanceID())) continue;
				if (entry.Value.trigger)
				{
					Queue(exits, a, "OnTriggerExit", b);
					Queue(exits, b, "OnTriggerExit", a);
				}
				else
				{
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					Queue(exits, a, "OnCollisionExit", MakeCollision(a, ra, b, rb, Vector3.zero, Vector3.zero, false));
					Queue(exits, b, "OnCollisionExit", MakeCollision(b, rb, a, ra, Vector3.zero, Vector3.zero, false));
				}
			}
			touching = now;
			Deliver(exits);
			Deliver(messages);
		}

		// Each message goes to the collider's GameObject and, when another, to its rigidbody's.
		static void Deliver(List<KeyValuePair<Collider, KeyValuePair<string, object>>> messages)
		{
			foreach (KeyValuePair<Collider, KeyValuePair<string, object>> m in messages)
			{
				if (!m.Key) continue;
				GameObject go = m.Key.gameObject;
				go.SendMessage(m.Value.Key, m.Value.Value, SendMessageOptions.DontRequireReceiver);
				Rigidbody body = m.Key.attachedRigidbody;
				if (body != null && body.gameObject != go) body.gameObject.SendMessage(m.Value.Key, m.Value.Value, SendMessageOptions.DontRequireReceiver);
			}
		}

		static void Queue(List<KeyValuePair<Collider, KeyValuePair<string, object>>> messages, Collider to, string message, object arg)
		{
			messages.Add(new KeyValuePair<Collider, KeyValuePair<string, object>>(to, new KeyValuePair<string, object>(message, arg)));
		}

		// The Collision that self receives about other; normal points from other towards self.
		static Collision MakeCollision(Collider self, Rigidbody selfBody, Collider other, Rigidbody otherBody, Vector3 point, Vector3 normal, bool inContact)
		{
			Collision c = new Collision();
			Vector3 selfVelocity = selfBody != null ? selfBody.velocity : Vector3.zero;
			Vector3 otherVelocity = otherBody != null ? otherBody.velocity : Vector3.zero;
			c.relativeVelocity = otherVelocity - selfVelocity;
			c.rigidbody = otherBody;
			c.collider = other;
			if (inContact)
			{
				ContactPoint contact = new ContactPoint();
				contact.point = point;
				contact.normal = normal;
				contact.thisCollider = self;
				contact.otherCollider = other;
				c.contacts = new ContactPoint[] { contact };
			}
			else c.contacts = new ContactPoint[0];
			return c;
		}

		// Moves a body and the boxes of its colliders.
		static void Push(Rigidbody body, Vector3 delta, Rigidbody[] bodies, Vector3[] mins, Vector3[] maxs)
		{
			body.transform.position += delta;
			for (int k = 0; k < bodies.Length; k++)
			{
				if (!ReferenceEquals(bodies[k], body)) continue;
				mins[k] += delta;
				maxs[k] += delta;
			}
		}

		static bool Overlap(Vector3 minA, Vector3 maxA, Vector3 minB, Vector3 maxB)
		{
			const float skin = 1e-4f;
			return minA.x <= maxB.x + skin && minB.x <= maxA.x + skin
				&& minA.y <= maxB.y + skin && minB.y <= maxA.y + skin
				&& minA.z <= maxB.z + skin && minB.z <= maxA.z + skin;
		}

		// Entry distance of a ray (unit direction) into a box it starts outside of, within maxDistance, and the face's normal.
		static bool RayBox(Vector3 origin, Vector3 dir, Vector3 min, Vector3 max, float maxDistance, out float distance, out Vector3 normal)
		{
			float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
			int axis = -1;
			float side = 0f;
			distance = 0f;
			normal = Vector3.zero;
			for (int k = 0; k < 3; k++)
			{
				if (Math.Abs(dir[k]) < 1e-12f)
				{
					if (origin[k] < min[k] || origin[k] > max[k]) return false;
					continue;
				}
				float t1 = (min[k] - origin[k]) / dir[k], t2 = (max[k] - origin[k]) / dir[k];
				float s = -1f;
				if (t1 > t2)
				{
					float swap = t1;
					t1 = t2;
					t2 = swap;
					s = 1f;
				}
				if (t1 > enter)
				{
					enter = t1;
					axis = k;
					side = s;
				}
				if (t2 < exit) exit = t2;
			}
			if (axis < 0 || enter > exit || enter < 0f || enter > maxDistance) return false;
			distance = enter;
			normal[axis] = side;
			return true;
		}

		static List<Collider> LiveColliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider c = (Collider)o;
				if (c.enabled) list.Add(c);
			}
			return list;
		}

		static long Key(Collider a, Collider b)
		{
			int x = a.GetInstanceID(), y = b.GetInstanceID();
			if (x > y)
			{
				int swap = x;
				x = y;
				y = swap;
			}
			return ((long)x << 32) | (uint)y;
		}
	}
}
