// Stand-in for the Unity engine's physics (plain, for running the game's scripts without Unity): box colliders,
// rigidbodies that fall, are pushed and turn, rest on static solids, trigger messages and ray casts.
using System.Collections.Generic;

namespace UnityEngine {

/// <summary>
/// Gravity is fixed here; Unity exposes it as the settable Physics.gravity.
/// </summary>
public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

public class Rigidbody : Component {
	public float mass = 1;
	public Vector3 velocity, angularVelocity; // angularVelocity: radians per second, world axes
	public bool useGravity = true;
	public RigidbodyConstraints constraints;
	internal Vector3 accel; // gathered until the next step

	public Vector3 position { get { return transform.position; } set { transform.position = value; } }
	public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

	// A rigidbody under another one is carried by it: pushing it does nothing.
	public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) {
		// Unity simulates a rigidbody nested under another on its own and applies forces to it;
		// here only the topmost body moves, so a call on a nested one is dropped.
		if (!ReferenceEquals(Physics.RootBody(transform), this)) return;
		if (mode == ForceMode.Force) accel += force / mass;
		else if (mode == ForceMode.Acceleration) accel += force;
		else if (mode == ForceMode.Impulse) velocity += force / mass;
		else velocity += force;
	}
}

public class Collider : Component {
	public bool enabled = true;
	public bool isTrigger;

	public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

}

public class BoxCollider : Collider {
	public Vector3 center = Vector3.zero;
	public Vector3 size = Vector3.one;

	// The world box around the 8 corners of the local box.
	public override Bounds bounds {
		get {
			Bounds b = new Bounds(transform.TransformPoint(center - size * 0.5f), Vector3.zero);
			for (int i = 1; i < 8; i++) {
				Vector3 p = new Vector3(size.x * ((i & 1) - 0.5f), size.y * (((i >> 1) & 1) - 0.5f), size.z * (((i >> 2) & 1) - 0.5f));
				b.Encapsulate(transform.TransformPoint(center + p));
			}
			return b;
		}
	}
}

public struct RaycastHit {
	public float distance;
	public Vector3 point;
	public Collider collider;
	public Transform transform { get { return collider != null ? collider.transform : null; } }
}

public static class Physics {
	static Vector3 gravity = new Vector3(0, -9.81f, 0);
	static HashSet<long> ignored = new HashSet<long>();
	static Dictionary<long, Collider[]> touching = new Dictionary<long, Collider[]>();

	static long Key(Collider a, Collider b) {
		int i = a.id, j = b.id;
		return i < j ? ((long)i << 32) | (uint)j : ((long)j << 32) | (uint)i;
	}

	public static void IgnoreCollision(Collider a, Collider b, bool ignore = true) {
		if (ignore) ignored.Add(Key(a, b));
		else ignored.Remove(Key(a, b));
	}

	// The nearest collider box the ray enters within maxDistance (one it starts inside is left out).
	// The default mask leaves out layer 2 (Ignore Raycast), as Unity's does.
	public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -5) {
		hitInfo = new RaycastHit();
		Vector3 d = direction.normalized;
		if (d == Vector3.zero) return false;
		float best = maxDistance;
		bool found = false;
		foreach (GameObject g in Player.scene) {
			if (g.destroyed || ((1 << g.layer) & layerMask) == 0 || !g.activeInHierarchy) continue;
			foreach (Component c in g.components) {
				Collider k = c as Collider;
				float t;
				// Each collider is tested by its world axis-aligned bounds, so a rotated box is
				// hit where its bounding box starts, unlike Unity, which tests the oriented box
				// itself.
				if ((object)k == null || !k.enabled || !Enter(k.bounds, origin, d, out t) || t > best) continue;
				best = t;
				found = true;
				hitInfo.distance = t;
				hitInfo.point = origin + d * t;
				hitInfo.collider = k;
			}
		}
		return found;
	}

	static float At(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }
	static Vector3 Axis(int i, float f) { return new Vector3(i == 0 ? f : 0, i == 1 ? f : 0, i == 2 ? f : 0); }

	static bool Enter(Bounds b, Vector3 o, Vector3 d, out float t) {
		float near = float.NegativeInfinity, far = float.PositiveInfinity;
		t = 0;
		for (int i = 0; i < 3; i++) {
			float oi = At(o, i), di = At(d, i), lo = At(b.min, i), hi = At(b.max, i);
			if (Mathf.Abs(di) < 1e-9f) {
				if (oi < lo || oi > hi) return false;
				continue;
			}
			float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
			if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
			if (t1 > near) near = t1;
			if (t2 < far) far = t2;
		}
		if (near > far || near < 0) return false;
		t = near;
		return true;
	}

	// The shortest move taking box a out of box b (zero when they do not overlap).
	static Vector3 Push(Bounds a, Bounds b) {
		float best = float.PositiveInfinity;
		Vector3 push = Vector3.zero;
		for (int i = 0; i < 3; i++) {
			float down = At(a.max, i) - At(b.min, i), up = At(b.max, i) - At(a.min, i);
			if (down <= 0 || up <= 0) return Vector3.zero;
			if (down < best) { best = down; push = Axis(i, -down); }
			if (up < best) { best = up; push = Axis(i, up); }
		}
		return push;
	}

	// The topmost rigidbody at or above t, or null.
	internal static Rigidbody RootBody(Transform t) {
		Rigidbody top = null;
		for (; t != null; t = t.parent) {
			Rigidbody r = t.GetComponent<Rigidbody>();
			if (r != null) top = r;
		}
		return top;
	}

	internal static void Clear() {
		ignored.Clear();
		touching.Clear();
	}

	/// <summary>
	/// Trigger pairs get OnTriggerEnter, Stay and Exit here, but solid contacts never send
	/// OnCollisionEnter, Stay or Exit, which Unity does send.
	/// </summary>
	internal static void Step(float dt) {
		List<Collider> cols = new List<Collider>();
		List<Rigidbody> roots = new List<Rigidbody>(), bodies = new List<Rigidbody>();
		foreach (GameObject g in Player.scene.ToArray()) {
			if (g.destroyed || !g.activeInHierarchy) continue;
			foreach (Component c in g.components) {
				Collider k = c as Collider;
				if ((object)k != null && k.enabled) {
					cols.Add(k);
					roots.Add(RootBody(k.transform));
				}
				Rigidbody r = c as Rigidbody;
				if ((object)r != null && ReferenceEquals(RootBody(r.transform), r)) bodies.Add(r);
			}
		}
		foreach (Rigidbody r in bodies) Move(r, dt, cols, roots);

		Bounds[] box = new Bounds[cols.Count];
		for (int i = 0; i < box.Length; i++) box[i] = cols[i].bounds;
		Dictionary<long, Collider[]> now = new Dictionary<long, Collider[]>();
		for (int i = 0; i < cols.Count; i++)
			for (int j = i + 1; j < cols.Count; j++) {
				Collider a = cols[i], b = cols[j];
				if (!a.isTrigger && !b.isTrigger || (object)roots[i] == null && (object)roots[j] == null) continue;
				if (ReferenceEquals(roots[i], roots[j]) || ignored.Contains(Key(a, b)) || Push(box[i], box[j]) == Vector3.zero) continue;
				now[Key(a, b)] = new Collider[] { a, b };
			}
		Dictionary<long, Collider[]> before = touching;
		touching = now;
		foreach (KeyValuePair<long, Collider[]> p in now) Tell(p.Value, before.ContainsKey(p.Key) ? "OnTriggerStay" : "OnTriggerEnter");
		foreach (KeyValuePair<long, Collider[]> p in before)
			if (!now.ContainsKey(p.Key)) Tell(p.Value, "OnTriggerExit");
	}

	// Each object gets the other's collider.
	static void Tell(Collider[] pair, string message) {
		if (!pair[0].destroyed) Player.Send(pair[0].gameObject, message, pair[1]);
		if (!pair[1].destroyed) Player.Send(pair[1].gameObject, message, pair[0]);
	}

	/// <summary>
	/// A body is only pushed out of colliders with no rigidbody above them, so two rigidbodies pass
	/// through each other here, unlike Unity, which separates them.
	/// </summary>
	static void Move(Rigidbody r, float dt, List<Collider> cols, List<Rigidbody> roots) {
		Vector3 a = r.accel;
		r.accel = Vector3.zero;
		if (r.constraints == RigidbodyConstraints.FreezeAll) {
			r.velocity = r.angularVelocity = Vector3.zero;
			return;
		}
		if (r.useGravity) a += gravity;
		r.velocity += a * dt;
		Transform t = r.transform;
		t.position += r.velocity * dt;
		float w = r.angularVelocity.magnitude;
		if (w > 0) t.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, r.angularVelocity / w) * t.rotation;

		// Push its solid colliders out of static solid ones and take away the velocity into the surface.
		List<Collider> mine = new List<Collider>(), solid = new List<Collider>();
		for (int i = 0; i < cols.Count; i++) {
			if (cols[i].isTrigger) continue;
			if ((object)roots[i] == null) solid.Add(cols[i]);
			else if (ReferenceEquals(roots[i], r)) mine.Add(cols[i]);
		}
		for (int pass = 0; pass < 4; pass++) {
			bool moved = false;
			foreach (Collider m in mine)
				foreach (Collider s in solid) {
					if (ignored.Contains(Key(m, s))) continue;
					Vector3 push = Push(m.bounds, s.bounds);
					if (push == Vector3.zero) continue;
					t.position += push;
					Vector3 n = push.normalized;
					float into = Vector3.Dot(r.velocity, n);
					if (into < 0) r.velocity -= n * into;
					moved = true;
				}
			if (!moved) break;
		}
	}
}

}
