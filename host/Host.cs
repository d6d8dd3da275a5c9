// The start: does Unity's part (scenes, Resources prefabs, the player loop, input) and runs the commands typed to it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Host
{
	static Dictionary<FieldInfo, object> firstValues;

	static object Fresh(object value)
	{
		return value is Array array ? array.Clone() : value is System.Collections.IList list ? Activator.CreateInstance(list.GetType(), list) : value;
	}

	public static void Start(string dataFolder)
	{
		EngineHost.Reset();
		System.IO.Directory.CreateDirectory(dataFolder);
		EngineHost.DataFolder = dataFolder;
		// Each start is a fresh program: the game's static fields begin as they were first set.
		if (firstValues == null)
		{
			firstValues = new Dictionary<FieldInfo, object>();
			foreach (Type t in typeof(UserPrefs).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
			{
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => !f.IsLiteral && !f.IsInitOnly))
				{
					firstValues[f] = Fresh(f.GetValue(null));
				}
			}
		}
		foreach (KeyValuePair<FieldInfo, object> first in firstValues)
		{
			first.Key.SetValue(null, Fresh(first.Value));
		}
		UserPrefs.Load();
		EngineHost.RegisterScene("MenusScene", Scene(MenusScene.Build));
		EngineHost.RegisterScene(GameplayScene.Name, Scene(GameplayScene.Build));
		Prefabs.Register();
		// The first frame loads the scene, the second runs its Start and Update.
		Application.LoadLevel("MenusScene");
		EngineHost.Step();
		EngineHost.Step();
	}

	/// <summary>Runs one command line; returns what it prints ("" when nothing).</summary>
	public static string Do(string line)
	{
		string[] a = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0)
		{
			return "";
		}
		if (a[0] == "quit")
		{
			EngineHost.Quit();
			return "";
		}
		try
		{
			switch (a[0])
			{
			case "tap":
				GameObject target = Find(a[1]);
				if (target == null)
				{
					return "error: no active object " + a[1];
				}
				if (a.Length > 3)
				{
					// The argument takes the type of the handler's parameter (a number typed for a float, say).
					object arg = Arg(string.Join(" ", a.Skip(3)));
					Type p = target.GetComponents<MonoBehaviour>().SelectMany(c => c.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
						.Where(m => m.Name == a[2] && m.GetParameters().Length == 1).Select(m => m.GetParameters()[0].ParameterType).FirstOrDefault();
					target.SendMessage(a[2], p != null && (p.IsPrimitive || p == typeof(string)) ? Convert.ChangeType(arg, p, CultureInfo.InvariantCulture) : arg);
				}
				else
				{
					target.SendMessage(a[2]);
				}
				break;
			case "wait":
				EngineHost.Run(F(a[1]));
				return "";
			case "drive":
				GameObject bus = GameObject.FindWithTag("Player2");
				if (bus == null)
				{
					return "error: no bus here";
				}
				bus.transform.position = new Vector3(F(a[1]), bus.transform.position.y, F(a[2]));
				bus.transform.rotation = Quaternion.Euler(0, a.Length > 3 ? F(a[3]) : 0, 0);
				bus.GetComponent<Rigidbody>().velocity = Vector3.zero;
				bus.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
				break;
			case "key":
				EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true));
				break;
			case "mouse":
				EngineHost.MousePosition = new Vector3(F(a[1]), F(a[2]), 0);
				if (a.Length > 3)
				{
					EngineHost.MouseHeld = a[3] == "down";
				}
				break;
			case "tilt":
				EngineHost.Acceleration = new Vector3(F(a[1]), EngineHost.Acceleration.y, EngineHost.Acceleration.z);
				break;
			case "open":
				Object prefab = Resources.Load(a[1]);
				if (prefab == null)
				{
					return "error: no prefab " + a[1];
				}
				Object.Instantiate(prefab);
				break;
			case "show":
				return Show();
			default:
				return "error: unknown command " + a[0] + " (tap, wait, drive, key, mouse, tilt, open, show, quit)";
			}
			EngineHost.Step();
			return "";
		}
		catch (Exception e)
		{
			return "error: " + (e is IndexOutOfRangeException ? "missing argument" : e.Message);
		}
	}

	static float F(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	static object Arg(string s)
	{
		int i;
		float f;
		if (s == "true" || s == "false")
		{
			return s == "true";
		}
		if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
		{
			return i;
		}
		if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
		{
			return f;
		}
		return s;
	}

	static string Bare(GameObject g)
	{
		return g.name.Replace("(Clone)", "");
	}

	// The newest active object of that name, else the newest active one with a component of that type name.
	static GameObject Find(string name)
	{
		List<GameObject> live = EngineHost.Objects.Where(g => g.activeInHierarchy).ToList();
		return live.LastOrDefault(g => Bare(g) == name)
			?? live.LastOrDefault(g => g.GetComponents<Component>().Any(c => c != null && c.GetType().Name == name));
	}

	// The screen: state, coins, then each active NGUI object with its label text and sprite name.
	static string Show()
	{
		StringBuilder sb = new StringBuilder();
		sb.Append("state " + SingeltonBase<GameManager>.Instance.GetCurrentGameState() + " coins " + UserPrefs.totalCoins
			+ " level " + UserPrefs.currentLevel + " scene " + Application.loadedLevelName);
		foreach (GameObject g in EngineHost.Objects)
		{
			if (!g.activeInHierarchy)
			{
				continue;
			}
			UILabel l = g.GetComponent<UILabel>();
			UnityEngine.UI.Text t = g.GetComponent<UnityEngine.UI.Text>();
			UISprite s = g.GetComponent<UISprite>();
			string shown = l != null && l.enabled ? l.text : t != null ? t.text : null;
			string text = !string.IsNullOrEmpty(shown) ? " \"" + shown + "\"" : "";
			string sprite = s != null && s.enabled && !string.IsNullOrEmpty(s.spriteName) ? " [" + s.spriteName + "]" : "";
			if (text != "" || sprite != "" || g.GetComponent<UIPanel>() != null || g.GetComponent<UIButton>() != null)
			{
				sb.Append("\n" + Bare(g) + text + sprite);
			}
		}
		return sb.ToString();
	}

	// Scene and prefab building: objects are made with new GameObject + AddComponent, then the blanks are filled.
	static List<GameObject> built = new List<GameObject>();

	static Action Scene(Action build)
	{
		return () =>
		{
			built = new List<GameObject>();
			build();
			Fill(built);
		};
	}

	public static Func<GameObject> Prefab(Func<GameObject> build)
	{
		return () =>
		{
			List<GameObject> outer = built;
			built = new List<GameObject>();
			GameObject root = build();
			Fill(built);
			built = outer;
			return root;
		};
	}

	// Every public reference of a scene script that the scene left unset gets a blank object named after the field
	// (with the field's component added; an audio clip: one silent second), as art and inspector wiring would have given it.
	static void Fill(List<GameObject> objects)
	{
		Assembly game = typeof(HUDMenuEventListner).Assembly;
		for (int i = 0; i < objects.Count; i++)
		{
			foreach (Component c in objects[i].GetComponents<Component>())
			{
				if (c == null || c.GetType().Assembly != game)
				{
					continue;
				}
				foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					Type t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
					object v = f.GetValue(c);
					if ((v != null && !(v is Array && ((Array)v).Length == 0)) || f.IsDefined(typeof(HideInInspector), true)
						|| t.IsAbstract || !(t == typeof(GameObject) || t == typeof(AudioClip) || typeof(Component).IsAssignableFrom(t)))
					{
						continue;
					}
					if (t == typeof(AudioClip))
					{
						f.SetValue(c, AudioClip.Create(f.Name, 44100, 1, 44100, false));
						continue;
					}
					GameObject blank = Go(f.Name, objects[i]);
					v = t == typeof(GameObject) ? blank : t == typeof(Transform) ? (object)blank.transform : blank.AddComponent(t);
					if (f.FieldType.IsArray)
					{
						Array one = Array.CreateInstance(t, 1);
						one.SetValue(v, 0);
						v = one;
					}
					f.SetValue(c, v);
				}
			}
		}
	}

	public static GameObject Go(string name, GameObject parent = null, bool active = true, string tag = null)
	{
		GameObject g = new GameObject(name);
		if (parent != null)
		{
			g.transform.SetParent(parent.transform, false);
		}
		if (tag != null)
		{
			g.tag = tag;
		}
		g.SetActive(active);
		built.Add(g);
		return g;
	}

	public static GameObject At(this GameObject g, float x, float y, float z, float yaw = 0, float pitch = 0)
	{
		g.transform.position = new Vector3(x, y, z);
		g.transform.rotation = Quaternion.Euler(pitch, yaw, 0);
		return g;
	}

	public static T Add<T>(this GameObject g) where T : Component
	{
		return g.AddComponent<T>();
	}

	public static UILabel Label(string name, GameObject parent, string text, bool active = true)
	{
		UILabel l = Go(name, parent, active).Add<UILabel>();
		l.text = text;
		return l;
	}

	public static UISprite Sprite(string name, GameObject parent, string sprite, bool active = true)
	{
		UISprite s = Go(name, parent, active).Add<UISprite>();
		s.spriteName = sprite;
		return s;
	}

	// A button with its sprite (NGUI buttons look their sprite up with GetComponentInChildren).
	public static GameObject Button(string name, GameObject parent, string sprite = null, bool active = true)
	{
		GameObject g = sprite == null ? Go(name, parent, active) : Sprite(name, parent, sprite, active).gameObject;
		g.Add<UIButton>().normalSprite = sprite;
		return g;
	}

	public static BoxCollider Box(this GameObject g, float cy, float sx, float sy, float sz, bool trigger = false)
	{
		BoxCollider b = g.Add<BoxCollider>();
		b.center = new Vector3(0, cy, 0);
		b.size = new Vector3(sx, sy, sz);
		b.isTrigger = trigger;
		return b;
	}

	// Sets the named public fields of a script to buttons of the same names.
	public static void Buttons(Component c, GameObject parent, bool active, string names)
	{
		foreach (string n in names.Split(' '))
		{
			c.GetType().GetField(n).SetValue(c, Button(n, parent, null, active));
		}
	}
}
