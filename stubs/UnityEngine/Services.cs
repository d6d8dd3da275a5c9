// Stand-in for Unity's engine: Time, Input, Screen, SystemInfo, Application, Resources, Debug, PlayerPrefs, QualitySettings, RenderSettings
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1, fixedDeltaTime = 0.02f;
		public static float deltaTime => Loop.inFixed ? fixedDeltaTime : (float)Loop.dt;
		public static float smoothDeltaTime => deltaTime;
		public static float unscaledDeltaTime => Loop.frame > 0 ? 0.02f : 0;
		public static float time => (float)(Loop.inFixed ? Loop.fixedTime : Loop.time);
		public static float fixedTime => (float)Loop.fixedTime;
		public static float unscaledTime => (float)Loop.real;
		public static float realtimeSinceStartup => (float)Loop.real;
		public static float timeSinceLevelLoad => (float)Loop.levelTime;
		public static int frameCount => Loop.frame;
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete = 127,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt, Menu = 319, Mouse0 = 323, Mouse1, Mouse2
	}
	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public static class Input
	{
		public static Vector3 mousePosition => EngineHost.MousePosition;
		public static Vector3 acceleration => EngineHost.Acceleration;
		public static DeviceOrientation deviceOrientation => EngineHost.Orientation;
		public static int touchCount => 0;
		public static bool anyKeyDown => Loop.keys.Count > 0 || Loop.down;
		public static bool GetMouseButton(int button) => button == 0 && Loop.held;
		public static bool GetMouseButtonDown(int button) => button == 0 && Loop.down;
		public static bool GetMouseButtonUp(int button) => button == 0 && Loop.up;
		public static bool GetKey(KeyCode key) => Loop.keys.Contains(key);
		public static bool GetKeyDown(KeyCode key) => Loop.keys.Contains(key);
		public static bool GetKeyUp(KeyCode key) => Loop.prevKeys.Contains(key) && !Loop.keys.Contains(key);
		static KeyCode Code(string n) { n = n.Replace(" ", ""); return n.Length == 1 && char.IsDigit(n[0]) ? KeyCode.Alpha0 + (n[0] - '0') : Enum.TryParse(n, true, out KeyCode k) ? k : n == "enter" ? KeyCode.Return : KeyCode.None; }
		public static bool GetKey(string name) => GetKey(Code(name));
		public static bool GetKeyDown(string name) => GetKeyDown(Code(name));
		public static bool GetKeyUp(string name) => GetKeyUp(Code(name));
		public static float GetAxis(string axisName) => 0;
	}

	public static class Screen
	{
		public static int width => EngineHost.ScreenWidth;
		public static int height => EngineHost.ScreenHeight;
		public static float dpi => 160;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
		public static void SetResolution(int width, int height, bool fullscreen) { EngineHost.ScreenWidth = width; EngineHost.ScreenHeight = height; }
	}
	public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }
	public static class SystemInfo { public static int systemMemorySize => EngineHost.SystemMemorySize; }

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static bool runInBackground;
		public static void LoadLevel(string name) => Loop.Load(-1, name);
		public static void LoadLevel(int index) => Loop.Load(index);
		public static AsyncOperation LoadLevelAsync(string levelName) => Loop.Load(-1, levelName);
		public static AsyncOperation LoadLevelAsync(int index) => Loop.Load(index);
		public static int loadedLevel => Loop.level;
		public static string loadedLevelName => Loop.level < Loop.scenes.Count ? Loop.scenes[Loop.level].name : "";
		public static int levelCount => Loop.scenes.Count;
		public static bool isLoadingLevel => Loop.next >= 0;
		public static string dataPath => EngineHost.DataFolder;
		public static string persistentDataPath => EngineHost.DataFolder;
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static bool isMobilePlatform => true;
		public static bool isEditor => false;
		public static void OpenURL(string url) { EngineHost.OpenedUrls.Add(url); EngineHost.Log?.Invoke("OpenURL " + url); }
		public static void Quit() => EngineHost.Log?.Invoke("Quit");
	}

	public static class Resources
	{
		public static Object Load(string path) => Loop.Prefab(path);
		public static Object Load(string path, Type systemTypeInstance) { var g = Loop.Prefab(path); return g == null || systemTypeInstance.IsInstanceOfType(g) ? g : g.GetComponent(systemTypeInstance); }
		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { done = true };
	}

	public static class Debug
	{
		public static bool isDebugBuild => true;
		static void Put(string p, object m) => EngineHost.Log?.Invoke(p + (m ?? "Null"));
		public static void Log(object message) => Put("", message);
		public static void Log(object message, Object context) => Put("", message);
		public static void LogWarning(object message) => Put("Warning: ", message);
		public static void LogWarning(object message, Object context) => Put("Warning: ", message);
		public static void LogError(object message) => Put("Error: ", message);
		public static void LogError(object message, Object context) => Put("Error: ", message);
		public static void LogException(Exception exception) => Put("Exception: ", exception);
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0) { }
	}

	// Kept in prefs.json under EngineHost.DataFolder; each change is written through
	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> d;
		static string File => Path.Combine(EngineHost.DataFolder, "prefs.json");
		static Dictionary<string, string> D => d ??= System.IO.File.Exists(File) ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File)) : new Dictionary<string, string>();
		static void Set(string k, string v) { D[k] = v; Save(); }
		static string Get(string k, char t) => D.TryGetValue(k, out var v) && v[0] == t ? v.Substring(1) : null;
		public static void SetInt(string key, int value) => Set(key, "i" + value);
		public static void SetFloat(string key, float value) => Set(key, "f" + value.ToString("R", System.Globalization.CultureInfo.InvariantCulture));
		public static void SetString(string key, string value) => Set(key, "s" + value);
		public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string s ? int.Parse(s) : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => Get(key, 'f') is string s ? float.Parse(s, System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
		public static bool HasKey(string key) => D.ContainsKey(key);
		public static void DeleteKey(string key) { D.Remove(key); Save(); }
		public static void DeleteAll() { D.Clear(); Save(); }
		public static void Save() { Directory.CreateDirectory(EngineHost.DataFolder); System.IO.File.WriteAllText(File, JsonSerializer.Serialize(D)); }
	}

	public static class QualitySettings
	{
		internal static int level = 5;
		public static string[] names => new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		public static int GetQualityLevel() => level;
		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => level = Mathf.Clamp(index, 0, 5);
	}

	public static class RenderSettings
	{
		public static Material skybox;
		public static bool fog;
		public static Color fogColor = Color.gray, ambientLight = Color.gray;
	}
}
