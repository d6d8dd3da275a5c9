// Stand-in for Unity's engine: the player loop, lifecycle messages, coroutines, scenes and prefabs, and the host's controls (EngineHost)
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static string DataFolder { get; set; } = Path.Combine(Path.GetTempPath(), "unity-standin");
		public static Action<string> Log = Console.WriteLine;
		public static List<string> OpenedUrls = new List<string>();
		public static Vector3 MousePosition, Acceleration;
		public static bool MouseHeld;
		public static DeviceOrientation Orientation = DeviceOrientation.LandscapeLeft;
		public static int ScreenWidth = 1280, ScreenHeight = 720, SystemMemorySize = 2048;
		public static void PressKey(KeyCode k) => Loop.queued.Add(k);
		public static void RegisterScene(string name, Action build) => Loop.scenes.Add((name, build));
		public static void RegisterPrefab(string path, Func<GameObject> build) => Loop.defs[path] = build;
		public static void Build(Action build) => Loop.Wake(Loop.Defer(build));
		public static void Step() => Loop.Step();
		public static void Run(float seconds) { for (int i = (int)Math.Round(seconds / 0.02); i > 0; i--) Loop.Step(); }
		public static IEnumerable<GameObject> Objects => Loop.all.Where(g => !g.dead).ToArray();
		public static void Reset() => Loop.Reset();
		// The player quits: every running script hears OnApplicationQuit.
		public static void Quit() { foreach (var c in Loop.comps.ToArray()) if (c is MonoBehaviour b && b.on) Loop.Call(b, "OnApplicationQuit"); }
	}

	internal static class Loop
	{
		internal static List<GameObject> all = new List<GameObject>();
		internal static List<Component> comps = new List<Component>(), pend;
		internal static List<Coroutine> cos = new List<Coroutine>();
		internal class Inv { internal MonoBehaviour mb; internal string m; internal double t; }
		internal static List<Inv> invs = new List<Inv>();
		static List<(Object o, double t)> doomed = new List<(Object, double)>();
		internal static List<(string name, Action build)> scenes = new List<(string, Action)>();
		internal static Dictionary<string, Func<GameObject>> defs = new Dictionary<string, Func<GameObject>>();
		internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static int level, next = -1, frame;
		internal static AsyncOperation op;
		internal static double time, real, acc, dt;
		internal static bool inFixed, down, held;
		internal static HashSet<KeyCode> queued = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();

		internal static Component Add(GameObject g, Component c)
		{
			c.go = g; g.comps.Add(c); if (!g.prefab) comps.Add(c);
			if (c is Behaviour b) { if (pend != null) pend.Add(b); else Wake(b); }
			return c;
		}
		internal static List<Component> Defer(Action a) { var old = pend; var mine = pend = new List<Component>(); try { a(); } finally { pend = old; } return mine; }
		internal static void Wake(List<Component> l) { if (pend != null) pend.AddRange(l); else foreach (var c in l) if (c is Behaviour b) Wake(b); }
		internal static void Wake(Behaviour b)
		{
			if (b.dead || !b.go.activeInHierarchy || pend != null && pend.Contains(b)) return;
			if (!b.awoken) { b.awoken = true; Msg(b, "Awake"); }
			Refresh(b);
		}
		internal static void Refresh(Behaviour b)
		{
			bool want = b.awoken && !b.dead && b.enabled && b.go.activeInHierarchy;
			if (want == b.on) return;
			b.on = want; Msg(b, want ? "OnEnable" : "OnDisable");
			if (want && b is AudioSource a && a.playOnAwake && a.clip) a.Play();
		}
		internal static void Sync(GameObject g)
		{
			bool act = g.activeInHierarchy;
			foreach (var c in g.comps.ToArray()) if (c is Behaviour b) { if (act) Wake(b); else Refresh(b); }
			if (!act) StopCos(c => c.mb.go == g);
			foreach (Transform t in g.transform) Sync(t.go);
		}
		static void Msg(Behaviour b, string n) { if (b is MonoBehaviour) Call(b, n); }

		static Dictionary<(Type, string), (MethodInfo m, Type p)[]> mc = new Dictionary<(Type, string), (MethodInfo, Type)[]>();
		internal static (MethodInfo m, Type p)[] Find(Type t, string n)
		{
			if (mc.TryGetValue((t, n), out var r)) return r;
			var l = new List<(MethodInfo, Type)>();
			for (var x = t; x != null && x != typeof(MonoBehaviour); x = x.BaseType)
				foreach (var m in x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == n && m.GetParameters() is var ps && ps.Length <= 1) l.Add((m, ps.Length == 1 ? ps[0].ParameterType : null));
			return mc[(t, n)] = l.ToArray();
		}
		internal static IEnumerable<MethodInfo> Methods(Type t, string n) => Find(t, n).Select(x => x.m);
		// Calls a message method on a component: the one-parameter form that takes arg, else the parameterless one.
		internal static bool Call(Component c, string n, object arg = null, bool hasArg = false)
		{
			var ms = Find(c.GetType(), n);
			var m = ms.FirstOrDefault(x => hasArg && x.p != null && (arg == null ? !x.p.IsValueType : x.p.IsInstanceOfType(arg)));
			if (m.m == null) m = ms.FirstOrDefault(x => x.p == null);
			if (m.m == null) return false;
			try
			{
				var r = m.m.Invoke(c, m.p == null ? null : new[] { arg });
				if (r is IEnumerator e && c is MonoBehaviour mb) Start(mb, e, null);
			}
			catch (TargetInvocationException x) { Debug.LogException(x.InnerException); }
			return true;
		}

		internal static Coroutine Start(MonoBehaviour mb, IEnumerator e, string nm)
		{
			if (e == null) return null;
			if (!mb.go.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!"); return null; }
			var co = new Coroutine { e = e, mb = mb, nm = nm };
			cos.Add(co); Adv(co); return co;
		}
		static void Adv(Coroutine co)
		{
			bool more = false;
			try { more = co.e.MoveNext(); } catch (Exception x) { Debug.LogException(x); }
			if (co.done) return;
			if (!more) { co.done = true; return; }
			object w = co.e.Current; co.f = frame;
			if (w is WaitForSeconds s) co.until = time + s.s;
			else if (w is IEnumerator n) w = Start(co.mb, n, null);
			co.w = w;
		}
		// phase 0: after Update, 2: end of frame
		static void RunCos(int ph)
		{
			foreach (var co in cos.ToArray())
			{
				if (co.done || !co.mb.go.activeInHierarchy) continue;
				var w = co.w;
				if (w is WaitForEndOfFrame ? ph == 2 : ph == 0 && frame > co.f &&
					(w is WaitForSeconds ? time >= co.until - 1e-6 : w is Coroutine c ? c.done : !(w is AsyncOperation a) || a.done)) Adv(co);
			}
			cos.RemoveAll(c => c.done);
		}
		internal static void StopCos(Func<Coroutine, bool> f) { foreach (var c in cos) if (f(c)) c.done = true; }
		static void RunInvokes()
		{
			foreach (var i in invs.ToArray())
			{
				if (time < i.t - 1e-6 || !invs.Contains(i)) continue;
				invs.Remove(i);
				if (!Call(i.mb, i.m)) Debug.LogError("Trying to Invoke method: " + i.mb.GetType().Name + "." + i.m + " couldn't be called.");
			}
		}

		internal static void Destroy(Object o, float t) { if (o) doomed.Add((o, time + t)); }
		static IEnumerable<GameObject> Tree(GameObject g) => new[] { g }.Concat(g.transform.kids.ToArray().SelectMany(k => Tree(k.go)));
		internal static void Kill(Object o)
		{
			if (!o) return;
			if (o is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
			var gs = o is GameObject g ? Tree(g).ToArray() : new GameObject[0];
			var bs = o is Component c ? new[] { c } : gs.SelectMany(x => x.comps).ToArray();
			foreach (var b in bs.OfType<Behaviour>()) if (b.on) { b.on = false; Msg(b, "OnDisable"); }
			foreach (var b in bs.OfType<Behaviour>()) if (b.awoken) Msg(b, "OnDestroy");
			o.dead = true;
			foreach (var x in bs) { x.dead = true; x.go.comps.Remove(x); }
			foreach (var x in gs) x.dead = true;
			(o as GameObject)?.transform.Unlink();
			all.RemoveAll(x => x.dead); comps.RemoveAll(x => x.dead); invs.RemoveAll(i => i.mb.dead);
			StopCos(co => co.mb.dead);
		}
		internal static Object Clone(Object o, Transform parent, bool world, bool setPos, Vector3 pos, Quaternion rot)
		{
			if (!o) throw new ArgumentException("The Object you want to instantiate is null.");
			var src = o as GameObject ?? (o as Component)?.go;
			if (src == null) { var d = o.Dup(); d.name = o.name + "(Clone)"; return d; }
			GameObject ng = null;
			var l = Defer(() =>
			{
				// A prefab registered through EngineHost.RegisterPrefab is cloned by running its
				// build function again, so changes made to the loaded prefab object at runtime
				// never reach the clone, unlike Unity, which copies the prefab's current state;
				// any other source is copied as it stands.
				ng = src.build != null ? src.build() : Copy(src);
				ng.name = src.name + "(Clone)";
				if (parent) ng.transform.SetParent(parent, world);
				if (setPos) { ng.transform.position = pos; ng.transform.rotation = rot; }
			});
			var map = new Dictionary<Object, Object>(); Pair(src, ng, map);
			if (src.build == null) Remap(map);
			Wake(l);
			return map.TryGetValue(o, out var r) ? r : ng;
		}
		static GameObject Copy(GameObject s)
		{
			var g = new GameObject(s.name) { tag = s.tag }; g.self = s.self;
			var t = g.transform; t.lp = s.transform.lp; t.lr = s.transform.lr; t.ls = s.transform.ls;
			foreach (var c in s.comps) if (!(c is Transform)) Add(g, (Component)c.Dup());
			foreach (Transform k in s.transform) Copy(k.go).transform.SetParent(t, false);
			return g;
		}
		static void Pair(GameObject a, GameObject b, Dictionary<Object, Object> m)
		{
			m[a] = b;
			for (int i = 0; i < Math.Min(a.comps.Count, b.comps.Count); i++) m[a.comps[i]] = b.comps[i];
			for (int i = 0; i < Math.Min(a.transform.childCount, b.transform.childCount); i++) Pair(a.transform.kids[i].go, b.transform.kids[i].go, m);
		}
		// References inside the copied hierarchy point to the copies, as Unity's Instantiate does.
		static void Remap(Dictionary<Object, Object> m)
		{
			// Remapping covers instance fields of type Object, Object[] or a generic list of
			// Object, public or private; references held inside nested classes, structs or
			// dictionaries keep pointing at the originals, unlike Unity, which also remaps
			// references in serializable nested classes.
			foreach (var k in m.Values.OfType<Component>().Where(c => !(c is Transform)).ToArray())
				for (var t = k.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						var v = f.GetValue(k);
						if (v is Object ov) { if (m.TryGetValue(ov, out var n)) f.SetValue(k, n); }
						else if (v is Object[] arr) { var a = (Object[])arr.Clone(); for (int i = 0; i < a.Length; i++) if (a[i] != null && m.TryGetValue(a[i], out var n)) a[i] = n; f.SetValue(k, a); }
						else if (v is IList li && v.GetType().IsGenericType && typeof(Object).IsAssignableFrom(v.GetType().GetGenericArguments()[0]))
						{
							var nl = (IList)Activator.CreateInstance(v.GetType());
							foreach (Object e in li) nl.Add(e != null && m.TryGetValue(e, out var n) ? n : e);
							f.SetValue(k, nl);
						}
					}
		}
		internal static GameObject Prefab(string path)
		{
			if (prefabs.TryGetValue(path, out var p)) return p;
			if (!defs.TryGetValue(path, out var b)) return null;
			Defer(() => p = b());
			foreach (var g in Tree(p)) { g.prefab = true; all.Remove(g); foreach (var c in g.comps) comps.Remove(c); }
			p.build = b;
			return prefabs[path] = p;
		}
		internal static AsyncOperation Load(int i, string n = null)
		{
			if (n != null) i = scenes.FindIndex(s => s.name == n);
			if (i < 0 || i >= scenes.Count) { Debug.LogError("Level '" + (n ?? i.ToString()) + "' couldn't be loaded because it has not been added to the build settings."); return null; }
			next = i; return op = new AsyncOperation();
		}
		static void DoLoad()
		{
			if (next < 0) return;
			int i = next; var o = op; next = -1; op = null;
			foreach (var g in all.ToArray()) if (!g.dead && g.transform.parent == null && !g.ddol) Kill(g);
			level = i;
			Wake(Defer(scenes[i].build));
			o.done = true;
		}

		static void Each(string n) { foreach (var c in comps.ToArray()) if (c is MonoBehaviour b && b.on && b.started) Call(b, n); }
		static void Starts() { foreach (var c in comps.ToArray()) if (c is MonoBehaviour b && b.on && !b.started) { b.started = true; Call(b, "Start"); } }
		/// <summary>
		/// Each step is one frame of exactly 0.02 s of real time, unlike Unity, whose frame length
		/// varies; scaled time advances 0.02 × timeScale, and fixed steps run off the scaled
		/// accumulator, so at timeScale 0.5 (dt 0.01) with fixedDeltaTime 0.02 FixedUpdate runs on
		/// every second step, and at timeScale 0 it never runs.
		/// </summary>
		internal static void Step()
		{
			down = EngineHost.MouseHeld && !held; held = EngineHost.MouseHeld;
			keys = queued; queued = new HashSet<KeyCode>();
			frame++; real += 0.02; dt = 0.02 * Time.timeScale; time += dt; acc += dt;
			Starts();
			double h = Time.fixedDeltaTime;
			while (acc >= h - 1e-7)
			{
				acc -= h; inFixed = true;
				Each("FixedUpdate"); Physics.Simulate((float)h);
				inFixed = false;
			}
			Starts(); Each("Update"); RunInvokes(); RunCos(0); Each("LateUpdate"); RunCos(2);
			for (int i = 0; i < doomed.Count; i++) if (doomed[i].t <= time + 1e-6) { var o = doomed[i].o; doomed.RemoveAt(i--); Kill(o); }
			DoLoad();
		}
		internal static void Reset()
		{
			pend = null;
			foreach (var g in all.ToArray()) if (!g.dead && g.transform.parent == null) Kill(g);
			foreach (var g in all) { g.dead = true; g.comps.ForEach(c => c.dead = true); }
			all.Clear(); comps.Clear(); cos.Clear(); invs.Clear(); doomed.Clear(); scenes.Clear(); defs.Clear(); prefabs.Clear(); Physics.touching.Clear();
			level = frame = 0; next = -1; op = null; time = real = acc = dt = 0; inFixed = down = held = false;
			queued.Clear(); keys.Clear();
			Time.timeScale = 1; Time.fixedDeltaTime = 0.02f; Random.seed = 1; PlayerPrefs.d = null;
			QualitySettings.level = 5; RenderSettings.skybox = null; 
			EngineHost.MousePosition = EngineHost.Acceleration = Vector3.zero; EngineHost.MouseHeld = false; EngineHost.Orientation = DeviceOrientation.LandscapeLeft;
			EngineHost.ScreenWidth = 1280; EngineHost.ScreenHeight = 720; EngineHost.SystemMemorySize = 2048; EngineHost.OpenedUrls.Clear();
		}
	}
}
