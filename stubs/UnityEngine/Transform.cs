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
		public Transform FindChild(string n) => Find(n);
		public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.par) if (ReferenceEquals(t, p)) return true; return false; }
		public int GetSiblingIndex() => par == null ? 0 : par.kids.IndexOf(this);
		public void SetSiblingIndex(int i) { if (par == null) return; par.kids.Remove(this); par.kids.Insert(Mathf.Clamp(i, 0, par.kids.Count), this); }
		public void SetAsFirstSibling() => SetSiblingIndex(0);
		public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
		public void DetachChildren() { foreach (var k in kids.ToArray()) k.SetParent(null); }
		public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();

		public Vector3 localPosition { get => lp; set => lp = value; }
		public Quaternion localRotation { get => lr; set => lr = value; }
		public Vector3 localScale { get => ls; set => ls = value; }
		public Vector3 position { get => par == null ? lp : par.TransformPoint(lp); set => lp = par == null ? value : par.InverseTransformPoint(value); }
		public Quaternion rotation { get => par == null ? lr : par.rotation * lr; set => lr = par == null ? value : Quaternion.Inverse(par.rotation) * value; }
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
		public Vector3 lossyScale => par == null ? ls : Vector3.Scale(par.lossyScale, ls);
		public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
		public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
		public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
		public Vector3 TransformPoint(Vector3 p) { var v = lp + lr * Vector3.Scale(ls, p); return par == null ? v : par.TransformPoint(v); }
		public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (par != null) p = par.InverseTransformPoint(p);
			var v = Quaternion.Inverse(lr) * (p - lp); return new Vector3(v.x / ls.x, v.y / ls.y, v.z / ls.z);
		}
		public Vector3 TransformDirection(Vector3 d) => rotation * d;
		public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;
		public Vector3 TransformVector(Vector3 v) => TransformPoint(v) - TransformPoint(Vector3.zero);
		public void Translate(Vector3 t, Space relativeTo = Space.Self) => position += relativeTo == Space.World ? t : TransformDirection(t);
		public void Translate(float x, float y, float z, Space relativeTo = Space.Self) => Translate(new Vector3(x, y, z), relativeTo);
		public void Translate(Vector3 t, Transform relativeTo) => position += relativeTo ? relativeTo.TransformDirection(t) : t;
		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) => Turn(Quaternion.Euler(eulers), relativeTo);
		public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) => Rotate(new Vector3(x, y, z), relativeTo);
		public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self) => Turn(Quaternion.AngleAxis(angle, axis), relativeTo);
		void Turn(Quaternion q, Space s) { if (s == Space.Self) lr = lr * q; else rotation = q * rotation; }
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			var q = Quaternion.AngleAxis(angle, axis); position = point + q * (position - point); rotation = q * rotation;
		}
		public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
		public void LookAt(Transform target, Vector3 worldUp) => LookAt(target.position, worldUp);
		public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
		public void LookAt(Vector3 worldPosition, Vector3 worldUp) { var f = worldPosition - position; if (f != Vector3.zero) rotation = Quaternion.LookRotation(f, worldUp); }
	}
}
