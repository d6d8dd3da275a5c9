// Stand-in for Unity's engine: plain physics (Rigidbody, axis-aligned box colliders, raycasts, trigger and collision messages)
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float drag;
		public bool isKinematic;
		public Vector3 position { get => transform.position; set => transform.position = value; }
		/// <summary>
		/// No gravity is applied, unlike Unity, where a non-kinematic Rigidbody falls by default;
		/// drag multiplies velocity by 1 - drag·h clamped to 0..1, so drag 3.1 at h 0.02 keeps
		/// 93.8% of the speed each step.
		/// </summary>
		internal void Integrate(float h)
		{
			velocity *= Mathf.Clamp01(1 - drag * h);
			var t = transform; t.position += velocity * h;
			float w = angularVelocity.magnitude;
			if (w > 0) t.rotation = Quaternion.AngleAxis(w * h * Mathf.Rad2Deg, angularVelocity) * t.rotation;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		internal Rigidbody attachedRigidbody { get { for (var t = transform; t != null; t = t.parent) if (t.GetComponent<Rigidbody>() is Rigidbody r) return r; return null; } }
		internal Bounds bounds => Box();
		internal virtual Bounds Box() => Around(Vector3.zero, Vector3.one);
		// World box around the transformed corners of a local box
		internal Bounds Around(Vector3 c, Vector3 size)
		{
			Vector3 lo = Vector3.one * float.MaxValue, hi = -lo;
			for (int i = 0; i < 8; i++)
			{
				var p = transform.TransformPoint(c + Vector3.Scale(size / 2, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1)));
				lo = Vector3.Min(lo, p); hi = Vector3.Max(hi, p);
			}
			return new Bounds((lo + hi) / 2, hi - lo);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override Bounds Box() => Around(center, size);
	}

	public struct RaycastHit
	{
		/// <summary>
		/// Only the distance is filled, unlike Unity's RaycastHit, which also gives the point,
		/// normal and collider of the hit.
		/// </summary>
		public float distance;
	}

	public struct ContactPoint { public Vector3 point; }

	public class Collision
	{
		public Collider collider;
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts;
		public GameObject gameObject => collider.gameObject;
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Cast(ray.origin, ray.direction, out hitInfo, maxDistance);
		static Collider[] Live() => Loop.comps.OfType<Collider>().Where(c => c.enabled && c.go.activeInHierarchy).ToArray();
		// Slab test against each collider's box; a box holding the origin is not hit, as in Unity
		static bool Cast(Vector3 o, Vector3 d, out RaycastHit hit, float max)
		{
			hit = default; d = d.normalized; bool any = false;
			foreach (var c in Live())
			{
				var b = c.bounds; Vector3 lo = b.min, hi = b.max; float tn = float.NegativeInfinity, tf = float.PositiveInfinity; bool miss = false;
				for (int k = 0; k < 3; k++)
				{
					if (Math.Abs(d[k]) < 1e-9f) { miss |= o[k] < lo[k] || o[k] > hi[k]; continue; }
					float a = (lo[k] - o[k]) / d[k], z = (hi[k] - o[k]) / d[k];
					if (a > z) (a, z) = (z, a);
					tn = Math.Max(tn, a);
					tf = Math.Min(tf, z);
				}
				if (miss || tn > tf || tn < 0 || tn > max || any && tn >= hit.distance) continue;
				hit = new RaycastHit { distance = tn }; any = true;
			}
			return any;
		}

		internal static Dictionary<(Collider, Collider), bool> touching = new Dictionary<(Collider, Collider), bool>();
		static bool Overlap(Bounds a, Bounds b, float tol) { var p = a.min; var q = a.max; var r = b.min; var s = b.max; return p.x < s.x + tol && r.x < q.x + tol && p.y < s.y + tol && r.y < q.y + tol && p.z < s.z + tol && r.z < q.z + tol; }
		// One fixed step: root motion, bodies moved, then trigger and collision messages
		internal static void Simulate(float h)
		{
			foreach (var c in Loop.comps.ToArray())
			{
				if (!c.go.activeInHierarchy) continue;
				// An enabled Animator whose "walk" bool is set moves its object forward 1.2 units
				// a second, where Unity would take the motion from the animation itself.
				if (c is Animator a && a.enabled && a.GetBool("walk")) a.transform.position += a.transform.forward * (1.2f * h);
				if (c is Rigidbody r && !r.isKinematic) r.Integrate(h);
			}
			var cs = Live(); var bx = cs.Select(c => c.bounds).ToArray(); var rb = cs.Select(c => c.attachedRigidbody).ToArray();
			var now = new Dictionary<(Collider, Collider), bool>();
			for (int i = 0; i < cs.Length; i++)
				for (int j = i + 1; j < cs.Length; j++)
				{
					var key = (cs[i], cs[j]); bool old = touching.ContainsKey(key);
					if (rb[i] is null && rb[j] is null || ReferenceEquals(rb[i], rb[j]) || !Overlap(bx[i], bx[j], old ? 1e-3f : 0)) continue;
					bool trig = now[key] = cs[i].isTrigger || cs[j].isTrigger;
					if (trig) { var m = old ? "OnTriggerStay" : "OnTriggerEnter"; Send(cs[i], m, cs[j]); Send(cs[j], m, cs[i]); continue; }
					Vector3 va = rb[i]?.velocity ?? Vector3.zero, vb = rb[j]?.velocity ?? Vector3.zero, lo = Vector3.Max(bx[i].min, bx[j].min), hi = Vector3.Min(bx[i].max, bx[j].max);
					Push(rb[i], bx[i], rb[j], bx[j], hi - lo); Push(rb[j], bx[j], rb[i], bx[i], hi - lo);
					// Only OnCollisionEnter is ever sent for solid contacts; Unity also sends
					// OnCollisionStay and OnCollisionExit, which never arrive here.
					if (!old) { Send(cs[i], "OnCollisionEnter", Hit(cs[j], vb - va, (lo + hi) / 2)); Send(cs[j], "OnCollisionEnter", Hit(cs[i], va - vb, (lo + hi) / 2)); }
				}
			foreach (var kv in touching)
				if (!now.ContainsKey(kv.Key) && kv.Value) { var (a, b) = kv.Key; Send(a, "OnTriggerExit", b); Send(b, "OnTriggerExit", a); }
			touching = now;
		}
		// A moving body that meets a static or kinematic collider stops along the shallowest axis and is put back out
		static void Push(Rigidbody r, Bounds box, Rigidbody other, Bounds ob, Vector3 ov)
		{
			if (r is null || r.isKinematic || !(other is null) && !other.isKinematic) return;
			int k = ov.x <= ov.y && ov.x <= ov.z ? 0 : ov.y <= ov.z ? 1 : 2;
			float s = box.center[k] < ob.center[k] ? -1 : 1;
			var d = Vector3.zero; d[k] = s * Math.Max(ov[k], 0); r.transform.position += d;
			if (r.velocity[k] * s < 0) r.velocity[k] = 0;
		}
		static Collision Hit(Collider other, Vector3 rel, Vector3 p) =>
			new Collision { collider = other, relativeVelocity = rel, contacts = new[] { new ContactPoint { point = p } } };
		static void Send(Collider c, string m, object arg)
		{
			var r = c.attachedRigidbody;
			foreach (var g in new[] { c.go, r is null ? null : r.go }.Distinct())
				if (g != null && g.activeInHierarchy) foreach (var k in g.comps.ToArray()) if (k is MonoBehaviour) Loop.Call(k, m, arg, true);
		}
	}
}
