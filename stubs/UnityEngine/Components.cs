// Stand-in for Unity's engine: Camera, renderers, Material, Texture2D (real PNG encoding), Animator, audio, Canvas, UI.Text
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5, fieldOfView = 60;
		float aspect => (float)Screen.width / Screen.height;
		public static Camera main => Loop.comps.OfType<Camera>().FirstOrDefault(c => c.enabled && c.go.CompareTag("MainCamera") && c.go.activeInHierarchy);
		float Half => orthographic ? orthographicSize : Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			var v = Quaternion.Inverse(transform.rotation) * (p - transform.position); float h = Half * (orthographic ? 1 : v.z);
			return new Vector3(0.5f + v.x / (h * aspect) / 2, 0.5f + v.y / h / 2, v.z);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] mats = new Material[0];
		bool own;
		Material[] Own() { if (!own) { mats = mats.Select(m => m ? (Material)Object.Instantiate(m) : m).ToArray(); own = true; } return mats; }
		public Material[] materials { get => (Material[])Own().Clone(); set { mats = (Material[])value.Clone(); own = true; } }
		internal override void Cloned() { own = false; }
	}
	public class MeshRenderer : Renderer { }

	/// <summary>
	/// Find always gives a new shader carrying the requested name, even a name no shader has,
	/// unlike Unity, which returns null when no shader of that name is found.
	/// </summary>
	public class Shader : Object { public static Shader Find(string name) => new Shader { name = name }; }
	public class Material : Object
	{
		public Shader shader;
		public Material(Shader shader) { this.shader = shader; name = shader ? shader.name : ""; }
	}

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }
	public class Texture2D : Object
	{
		Color[] px;
		int width, height;
		TextureFormat format;
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; this.format = format; px = new Color[width * height]; }
		void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) px[y * width + x] = c; }
		// The screen is blank: the pixels read are black
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++) for (int x = 0; x < (int)source.width; x++) SetPixel(destX + x, destY + y, Color.black);
		}
		/// <summary>
		/// Does nothing here, since the pixels live only in the array; in Unity, Apply uploads the
		/// changed pixels to the GPU.
		/// </summary>
		public void Apply() { }
		internal override void Cloned() { px = (Color[])px.Clone(); }
		public byte[] EncodeToPNG()
		{
			bool rgb = format == TextureFormat.RGB24; int n = rgb ? 3 : 4;
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
				for (int y = height - 1; y >= 0; y--)
				{
					z.WriteByte(0);
					for (int x = 0; x < width; x++) { var c = px[y * width + x]; foreach (var f in new[] { c.r, c.g, c.b, c.a }.Take(n)) z.WriteByte((byte)Mathf.RoundToInt(Mathf.Clamp01(f) * 255)); }
				}
			var o = new MemoryStream(); o.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var hdr = new byte[13]; Be(hdr, 0, width); Be(hdr, 4, height); hdr[8] = 8; hdr[9] = (byte)(rgb ? 2 : 6);
			Chunk(o, "IHDR", hdr); Chunk(o, "IDAT", raw.ToArray()); Chunk(o, "IEND", new byte[0]);
			return o.ToArray();
		}
		static void Be(byte[] b, int i, int v) { b[i] = (byte)(v >> 24); b[i + 1] = (byte)(v >> 16); b[i + 2] = (byte)(v >> 8); b[i + 3] = (byte)v; }
		static void Chunk(Stream o, string type, byte[] data)
		{
			var b = new byte[12 + data.Length]; Be(b, 0, data.Length);
			for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
			data.CopyTo(b, 8);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < 8 + data.Length; i++) { crc ^= b[i]; for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (0 - (crc & 1))); }
			Be(b, 8 + data.Length, (int)~crc); o.Write(b);
		}
	}

	// Parameters are kept; while "walk" is set the physics step moves the transform forward (the art's root motion)
	public class Animator : Behaviour
	{
		Dictionary<string, bool> p = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) => p[name] = value;
		public bool GetBool(string name) => p.TryGetValue(name, out var v) && v;
		internal override void Cloned() { base.Cloned(); p = new Dictionary<string, bool>(p); }
	}

	public sealed class AudioClip : Object
	{
		int samples, frequency;
		public float length => frequency > 0 ? (float)samples / frequency : 0;
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { name = name, samples = lengthSamples, frequency = frequency };
	}
	// Silent: only what plays is tracked
	public class AudioSource : Behaviour
	{
		float vol = 1, start, shot;
		bool playing;
		public AudioClip clip;
		public bool mute, loop, playOnAwake = true;
		public float volume { get => vol; set => vol = Mathf.Clamp01(value); }
		public bool isPlaying => playing && clip && (loop || Loop.real - start < clip.length) || Loop.real < shot;
		public void Play() { playing = true; start = (float)Loop.real; }
		public void Stop() { playing = false; shot = 0; }
		public void PlayOneShot(AudioClip clip) { if (clip) shot = Math.Max(shot, (float)Loop.real + clip.length); }
	}

	public class Canvas : Behaviour { }
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour { public string text = ""; }
}
