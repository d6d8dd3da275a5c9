// Stand-in for Unity's engine: object model (Object, GameObject, Component, Behaviour, MonoBehaviour, coroutine yields, attributes)
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int ids;
		internal int id = ++ids;
		internal bool dead;
		internal string nm = "";
		public string name { get => this is Component c ? c.go.nm : nm; set { if (this is Component c) c.go.nm = value; else nm = value; } }
		public override string ToString() => name + " (" + GetType().FullName + ")";
		static bool Null(Object o) => (object)o == null || o.dead;
		public static implicit operator bool(Object o) => !Null(o);
		public static bool operator ==(Object a, Object b) { bool x = Null(a), y = Null(b); return x || y ? x && y : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object x ? this == x : o == null && dead;
		public override int GetHashCode() => id;
		internal Object Dup() { var o = (Object)MemberwiseClone(); o.id = ++ids; o.dead = false; o.Cloned(); return o; }
		internal virtual void Cloned() { }

		public static void Destroy(Object obj) => Loop.Destroy(obj, 0);
		public static void DontDestroyOnLoad(Object obj) { var g = obj as GameObject ?? (obj as Component)?.go; if (g) g.transform.root.go.ddol = true; }
		public static Object Instantiate(Object original) => Loop.Clone(original, null, false, false, default, default);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Loop.Clone(original, null, true, true, position, rotation);
		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object FindObjectOfType(Type type) => Loop.comps.FirstOrDefault(c => !c.dead && type.IsInstanceOfType(c) && c.go.activeInHierarchy);
	}

	public sealed class GameObject : Object
	{
		internal List<Component> comps = new List<Component>();
		internal bool self = true, ddol, prefab;
		internal Func<GameObject> build;
		readonly Transform tr;
		/// <summary>
		/// Any string is accepted as a tag here, whereas Unity throws when a tag that is not
		/// defined in the project is assigned.
		/// </summary>
		public string tag = "Untagged";
		public GameObject() : this("New Game Object") { }
		public GameObject(string name) { this.name = name; Loop.all.Add(this); tr = (Transform)Loop.Add(this, new Transform()); }
		public Transform transform => tr;
		public GameObject gameObject => this;
		public bool activeSelf => self;
		internal bool Chain => self && (tr.parent == null || tr.parent.go.Chain);
		public bool activeInHierarchy => !prefab && !dead && Chain;
		public void SetActive(bool value) { if (self == value) return; self = value; Loop.Sync(this); }
		public bool CompareTag(string t) => tag == t;
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type t)
		{
			foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			return Loop.Add(this, (Component)Activator.CreateInstance(t, true));
		}
		public T GetComponent<T>() { foreach (var c in comps) if (c is T x) return x; return default; }
		public Component GetComponent(Type t) => comps.FirstOrDefault(t.IsInstanceOfType);
		public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
		IEnumerable<GameObject> Tree(bool inactive) { if (inactive || Chain) { yield return this; foreach (Transform c in tr) foreach (var g in c.go.Tree(inactive)) yield return g; } }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.comps.OfType<T>()).ToArray();
		public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		public Component[] GetComponentsInChildren(Type t, bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.comps.Where(t.IsInstanceOfType)).ToArray();
		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool hit = false;
			foreach (var c in comps.ToArray()) hit |= c is MonoBehaviour && Loop.Call(c, methodName, value, true);
			if (!hit && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public static GameObject Find(string name)
		{
			var p = name.Split('/');
			foreach (var g in Loop.all.ToArray())
			{
				if (!g.activeInHierarchy) continue;
				var t = g.tr; int i = p.Length - 1;
				for (; i >= 0 && p[i] != ""; i--, t = t.parent) if (t == null || t.go.nm != p[i]) break;
				if (i < 0 || (i == 0 && p[0] == "" && t == null)) return g;
			}
			return null;
		}
		public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Loop.all.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public string tag { get => go.tag; set => go.tag = value; }
		public bool CompareTag(string t) => go.tag == t;
		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type t) => go.GetComponent(t);
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
		public void SendMessage(string methodName) => go.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => go.SendMessage(methodName, value);
	}

	public class Behaviour : Component
	{
		bool en = true;
		internal bool awoken, on, started;
		public bool enabled { get => en; set { if (en == value) return; en = value; Loop.Refresh(this); } }
		internal override void Cloned() { awoken = on = started = false; }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) => Loop.Start(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Loop.Methods(GetType(), methodName).FirstOrDefault();
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Loop.Start(this, (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null), methodName);
		}
		public void Invoke(string methodName, float time) => Loop.invs.Add(new Loop.Inv { mb = this, m = methodName, t = Loop.time + time });
		public void CancelInvoke(string methodName) => Loop.invs.RemoveAll(i => i.mb == this && i.m == methodName);
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float s; public WaitForSeconds(float seconds) { s = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator e; internal MonoBehaviour mb; internal string nm; internal object w; internal int f; internal double until; internal bool done;
	}
	public class AsyncOperation : YieldInstruction
	{
		internal bool done;
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		/// <summary>
		/// Only one required type is kept, unlike Unity's RequireComponent, whose constructors take
		/// up to three types and fill m_Type0 to m_Type2.
		/// </summary>
		public Type m_Type0;
		public RequireComponent(Type t) { m_Type0 = t; }
	}
}
