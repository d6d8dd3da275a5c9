// Stand-in for Unity's engine: plain physics (Rigidbody, axis-aligned box colliders, raycasts, trigger and collision messages)
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity, centerOfMass;
		public float mass = 1, drag, angularDrag = 0.05f;
		public bool isKinematic, useGravity = true;
		public Vector3 position { get => transform.position; set => transform.position = value; }
		public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
		static Vector3 Dv(Vector3 f, ForceMode m, float mass) => m == ForceMode.Force ? f / mass * Time.fixedDeltaTime : m == ForceMode.Acceleration ? f * Time.fixedDeltaTime : m == ForceMode.Impulse ? f / mass : f;
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => velocity += Dv(force, mode, mass);
		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) => AddForce(transform.TransformDirection(force), mode);
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => angularVelocity += Dv(torque, mode, mass);
		public void MovePosition(Vector3 p) => position = p;
		public void MoveRotation(Quaternion q) => rotation = q;
		public void Sleep() { velocity = angularVelocity = Vector3.zero; }
		public void WakeUp() { }
		public bool IsSleeping() => velocity == Vector3.zero && angularVelocity == Vector3.zero;
		internal void Integrate(float h)
		{
			velocity *= Mathf.Clamp01(1 - drag * h); angularVelocity *= Mathf.Clamp01(1 - angularDrag * h);
			var t = transform; t.position += velocity * h;
			float w = angularVelocity.magnitude;
			if (w > 0) t.rotation = Quaternion.AngleAxis(w * h * Mathf.Rad2Deg, angularVelocity) * t.rotation;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public Rigidbody attachedRigidbody => go.GetComponentInParent<Rigidbody>();
		public Bounds bounds => Box();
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
		public Vector3 point, normal;
		public float distance;
		internal Collider c;
		public Collider collider => c;
		public Transform transform => c ? c.transform : null;
		public Rigidbody rigidbody => c ? c.attachedRigidbody : null;
	}

	public struct ContactPoint { public Vector3 point, normal; public Collider thisCollider, otherCollider; }

	public class Collision
	{
		public Collider collider;
		public Rigidbody rigidbody;
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts;
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 4, DefaultRaycastLayers = ~IgnoreRaycastLayer, AllLayers = ~0;
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) => Cast(origin, direction, out _, maxDistance, layerMask);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) => Cast(origin, direction, out hitInfo, maxDistance, layerMask);
		public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) => Cast(ray.origin, ray.direction, out _, maxDistance, layerMask);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) => Cast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		static Collider[] Live() => Loop.comps.OfType<Collider>().Where(c => c.enabled && c.go.activeInHierarchy).ToArray();
		// Slab test against each collider's box; a box holding the origin is not hit, as in Unity
		static bool Cast(Vector3 o, Vector3 d, out RaycastHit hit, float max, int mask)
		{
			hit = default; d = d.normalized; bool any = false;
			foreach (var c in Live())
			{
				if ((mask & (1 << c.go.layer)) == 0) continue;
				var b = c.bounds; Vector3 lo = b.min, hi = b.max; float tn = float.NegativeInfinity, tf = float.PositiveInfinity; int ax = 0; bool miss = false;
				for (int k = 0; k < 3; k++)
				{
					if (Math.Abs(d[k]) < 1e-9f) { miss |= o[k] < lo[k] || o[k] > hi[k]; continue; }
					float a = (lo[k] - o[k]) / d[k], z = (hi[k] - o[k]) / d[k];
					if (a > z) (a, z) = (z, a);
					if (a > tn) { tn = a; ax = k; }
					tf = Math.Min(tf, z);
				}
				if (miss || tn > tf || tn < 0 || tn > max || any && tn >= hit.distance) continue;
				var n = Vector3.zero; n[ax] = -Math.Sign(d[ax]);
				hit = new RaycastHit { point = o + d * tn, normal = n, distance = tn, c = c }; any = true;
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
				if (c is Animator a && a.enabled && a.GetBool("walk")) a.transform.position += a.transform.forward * (1.2f * h * a.speed);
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
					var n = old ? "OnCollisionStay" : "OnCollisionEnter";
					Send(cs[i], n, Hit(cs[j], cs[i], vb - va, (lo + hi) / 2)); Send(cs[j], n, Hit(cs[i], cs[j], va - vb, (lo + hi) / 2));
				}
			foreach (var kv in touching)
				if (!now.ContainsKey(kv.Key))
				{
					var (a, b) = kv.Key;
					if (kv.Value) { Send(a, "OnTriggerExit", b); Send(b, "OnTriggerExit", a); }
					else { Send(a, "OnCollisionExit", Hit(b, a, Vector3.zero, a.transform.position)); Send(b, "OnCollisionExit", Hit(a, b, Vector3.zero, b.transform.position)); }
				}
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
		static Collision Hit(Collider other, Collider self, Vector3 rel, Vector3 p) =>
			new Collision { collider = other, rigidbody = other.attachedRigidbody, relativeVelocity = rel, contacts = new[] { new ContactPoint { point = p, thisCollider = self, otherCollider = other } } };
		static void Send(Collider c, string m, object arg)
		{
			var r = c.attachedRigidbody;
			foreach (var g in new[] { c.go, r is null ? null : r.go }.Distinct())
				if (g != null && g.activeInHierarchy) foreach (var k in g.comps.ToArray()) if (k is MonoBehaviour) Loop.Call(k, m, arg, true);
		}
	}
}
