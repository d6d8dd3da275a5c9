// Stand-in for Unity's engine: Transform (hierarchy; local values stored, world values computed through the parents)
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Vector3 lp, ls = Vector3.one;
		internal Quaternion lr = Quaternion.identity;
		Transform par;
		internal List<Transform> kids = new List<Transform>();
		internal Transform() { }
		public Transform parent { get => par; set => SetParent(value); }
		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (ReferenceEquals(p, par)) return;
			Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation; bool was = go.activeInHierarchy;
			par?.kids.Remove(this); par = p; p?.kids.Add(this);
			if (worldPositionStays)
			{
				position = wp; rotation = wr;
				var s = p == null ? Vector3.one : p.lossyScale; ls = new Vector3(ws.x / s.x, ws.y / s.y, ws.z / s.z);
			}
			if (was != go.activeInHierarchy) Loop.Sync(go);
		}
		internal void Unlink() { par?.kids.Remove(this); par = null; }
		public Transform root => par == null ? this : par.root;
		public int childCount => kids.Count;
		public Transform GetChild(int index) => kids[index];
		public Transform Find(string n)
		{
			var t = this;
			foreach (var s in n.Split('/')) if ((t = t.kids.FirstOrDefault(k => k.name == s)) == null) return null;
			return t;
		}
		/// <summary>
		/// Walks a copy of the child list, so children reparented during a foreach are all still
		/// visited; Unity's enumerator reads the live children by index, where a removal can make
		/// it skip one.
		/// </summary>
		public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();

		public Vector3 localPosition { get => lp; set => lp = value; }
		public Quaternion localRotation { get => lr; set => lr = value; }
		public Vector3 localScale { get => ls; set => ls = value; }
		public Vector3 position { get => par == null ? lp : par.TransformPoint(lp); set => lp = par == null ? value : par.InverseTransformPoint(value); }
		public Quaternion rotation { get => par == null ? lr : par.rotation * lr; set => lr = par == null ? value : Quaternion.Inverse(par.rotation) * value; }
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
		public Vector3 lossyScale => par == null ? ls : Vector3.Scale(par.lossyScale, ls);
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 TransformPoint(Vector3 p) { var v = lp + lr * Vector3.Scale(ls, p); return par == null ? v : par.TransformPoint(v); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (par != null) p = par.InverseTransformPoint(p);
			var v = Quaternion.Inverse(lr) * (p - lp); return new Vector3(v.x / ls.x, v.y / ls.y, v.z / ls.z);
		}
		public void Rotate(float x, float y, float z) => lr = lr * Quaternion.Euler(x, y, z);
		public void Rotate(Vector3 axis, float angle) => lr = lr * Quaternion.AngleAxis(angle, axis);
		public void LookAt(Transform target) => LookAt(target.position);
		public void LookAt(Vector3 worldPosition) { var f = worldPosition - position; if (f != Vector3.zero) rotation = Quaternion.LookRotation(f, Vector3.up); }
	}
}
