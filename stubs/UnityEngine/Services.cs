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
		/// <summary>
		/// A fixed 0.02 from the second frame on, where Unity reports the real time since the last
		/// frame.
		/// </summary>
		public static float unscaledDeltaTime => Loop.frame > 0 ? 0.02f : 0;
	}

	public enum KeyCode { None = 0, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }
	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

	public static class Input
	{
		public static Vector3 mousePosition => EngineHost.MousePosition;
		public static Vector3 acceleration => EngineHost.Acceleration;
		public static DeviceOrientation deviceOrientation => EngineHost.Orientation;
		/// <summary>
		/// Only the left button (0) can read as pressed; in Unity buttons 1 and 2 report their own
		/// state.
		/// </summary>
		public static bool GetMouseButton(int button) => button == 0 && Loop.held;
		public static bool GetMouseButtonDown(int button) => button == 0 && Loop.down;
		/// <summary>
		/// An unknown key name gives false here, whereas Unity throws an ArgumentException for a
		/// key name it does not know.
		/// </summary>
		public static bool GetKeyDown(string name) => Enum.TryParse(name, true, out KeyCode k) && Loop.keys.Contains(k);
	}

	public static class Screen
	{
		public static int width => EngineHost.ScreenWidth;
		public static int height => EngineHost.ScreenHeight;
	}
	public static class SystemInfo { public static int systemMemorySize => EngineHost.SystemMemorySize; }

	public static class Application
	{
		public static void LoadLevel(string name) => Loop.Load(-1, name);
		public static void LoadLevel(int index) => Loop.Load(index);
		public static AsyncOperation LoadLevelAsync(string levelName) => Loop.Load(-1, levelName);
		public static int loadedLevel => Loop.level;
		public static string loadedLevelName => Loop.level < Loop.scenes.Count ? Loop.scenes[Loop.level].name : "";
		public static string dataPath => EngineHost.DataFolder;
		public static void OpenURL(string url) { EngineHost.OpenedUrls.Add(url); EngineHost.Log?.Invoke("OpenURL " + url); }
	}

	public static class Resources
	{
		public static Object Load(string path) => Loop.Prefab(path);
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { done = true };
	}

	public static class Debug
	{
		static void Put(string p, object m) => EngineHost.Log?.Invoke(p + (m ?? "Null"));
		public static void Log(object message) => Put("", message);
		public static void LogWarning(object message) => Put("Warning: ", message);
		public static void LogError(object message) => Put("Error: ", message);
		public static void LogException(Exception exception) => Put("Exception: ", exception);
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
		public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string s ? int.Parse(s) : defaultValue;
		public static void Save() { Directory.CreateDirectory(EngineHost.DataFolder); System.IO.File.WriteAllText(File, JsonSerializer.Serialize(D)); }
	}

	public static class QualitySettings
	{
		internal static int level = 5;
		public static int GetQualityLevel() => level;
		public static void SetQualityLevel(int index) => level = Mathf.Clamp(index, 0, 5);
	}

	public static class RenderSettings
	{
		public static Material skybox;
	}
}
