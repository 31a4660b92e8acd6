// Stand-in for the Unity engine: what the scripts call, and the frame step (Engine) that the host drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;

namespace UnityEngine {

	public class Object {
		public virtual string name { get; set; }

		// References inside the copy point at the copies
		public static Object Instantiate (Object original) {
			var map = new Dictionary<Object, Object>();
			var copy = Copy((GameObject)original, map);
			foreach (var p in map)
				foreach (var f in p.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
					var v = f.GetValue(p.Key);
					f.SetValue(p.Value, v is Object o && map.TryGetValue(o, out var c) ? c : v);
				}
			return copy;
		}

		static GameObject Copy (GameObject g, Dictionary<Object, Object> map) {
			var copy = new GameObject(g.name);
			map[g] = copy;
			map[g.transform] = copy.transform;
			foreach (var k in g.components.Skip(1))
				map[k] = copy.Add((Component)Activator.CreateInstance(k.GetType()));
			foreach (var t in g.transform.children)
				Copy(t.gameObject, map).transform.parent = copy.transform;
			return copy;
		}
	}

	public class GameObject : Object {
		public Transform transform;
		internal List<Component> components = new();
		public GameObject (string name) { this.name = name; Engine.scene.Add(this); transform = AddComponent<Transform>(); }
		public T AddComponent<T> () where T : Component, new() => (T)Add(new T());
		internal Component Add (Component c) { c.gameObject = this; components.Add(c); return c; }
		public T GetComponent<T> () => components.OfType<T>().FirstOrDefault();

		public void SendMessage (string methodName) {
			foreach (var c in components)
				Engine.Call(c, methodName);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Renderer renderer => GetComponent<Renderer>();
		public AudioSource audio => GetComponent<AudioSource>();
		public T GetComponent<T> () => gameObject.GetComponent<T>();
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour {
		public void StartCoroutine (IEnumerator routine) => Engine.Run(routine);
		public static void print (object message) => Debug.Log(message);
	}

	public class Transform : Component {
		public Vector3 localPosition;
		internal List<Transform> children = new();
		Transform p;
		/// <summary>
		/// Here a null parent throws, unlike Unity, which detaches the object. The old parent's
		/// child list also keeps the object.
		/// </summary>
		public Transform parent { get { return p; } set { p = value; value.children.Add(this); } }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	public class Renderer : Component { public bool enabled = true; }

	public class AudioSource : Behaviour {
		public float volume = 1;
		public bool mute;
		public void Play () { }
		public void Stop () { }
	}

	public class Camera : Behaviour {
		/// <summary>
		/// Ignores the camera's tag and throws when there is none, unlike Unity, which returns
		/// null.
		/// </summary>
		public static Camera main => Engine.scene.Select(g => g.GetComponent<Camera>()).First(c => c != null);
	}

	/// <summary>
	/// Fixed per frame here, unlike Unity, where it varies.
	/// </summary>
	public static class Time { public static float deltaTime = 1f / 64; }

	public enum KeyCode { Escape }

	public static class Input { public static bool GetKeyUp (KeyCode key) => Engine.keyUp == key; }

	public enum RuntimePlatform { WindowsPlayer, Android }

	public static class Application {
		public static RuntimePlatform platform;
		/// <summary>
		/// Records the request only; no scene is loaded or left.
		/// </summary>
		public static void LoadLevel (string name) => Engine.Record("LoadLevel " + name);
		public static void Quit () => Engine.Record("Quit");
		public static void OpenURL (string url) => Engine.Record("OpenURL " + url);
	}

	public static class Debug { public static void Log (object message) => Console.WriteLine(message); }

	public static class PlayerPrefs {
		internal static Dictionary<string, object> saved = new();
		public static int GetInt (string key, int defaultValue) => saved.TryGetValue(key, out var v) ? (int)v : defaultValue;
		public static float GetFloat (string key, float defaultValue) => saved.TryGetValue(key, out var v) ? (float)v : defaultValue;
		public static void SetInt (string key, int value) { saved[key] = value; }
		public static void SetFloat (string key, float value) { saved[key] = value; }
	}

	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	// Downloads at once; the text is empty on failure
	public class WWW {
		public byte[] bytes = { };
		public string error;
		public WWW (string url) {
			// Blocks until done, unlike Unity's WWW, which downloads in the background.
			try { bytes = new HttpClient().GetByteArrayAsync(url).Result; }
			catch (Exception e) { error = e.Message; }
		}
		public string text => Encoding.UTF8.GetString(bytes);

		// The PNG's width and height
		public void LoadImageIntoTexture (Texture2D tex) {
			// Reads only the low two bytes of the PNG header's width and height and decodes no
			// pixels, unlike Unity.
			tex.width = bytes[18] << 8 | bytes[19];
			tex.height = bytes[22] << 8 | bytes[23];
		}
	}

	public class Texture : Object { public int width, height; }

	public enum TextureFormat { DXT1 }

	public class Texture2D : Texture {
		public Texture2D (int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; }
	}

	public static class Screen { public static int width = 800; }

	public class AddComponentMenu : Attribute { public AddComponentMenu (string menuName) { } }

	public static class Engine {
		public static List<GameObject> scene = new();
		public static float time;
		public static List<string> log = new(); // what the scripts asked
		public static KeyCode? keyUp; // for one frame
		static List<(IEnumerator routine, float at)> routines = new();
		static HashSet<Behaviour> on = new(), started = new();

		public static void NewScene () { scene.Clear(); routines.Clear(); on.Clear(); started.Clear(); }

		// A fresh device
		public static void Reset () { NewScene(); PlayerPrefs.saved.Clear(); log.Clear(); Application.platform = 0; }

		public static void Step (float seconds) { for (float end = time + seconds; time < end; ) Step(); }

		public static void Step () {
			time += Time.deltaTime;
			var all = scene.SelectMany(g => g.components).OfType<Behaviour>().ToList();
			foreach (var b in all) {
				if (b.enabled ? on.Add(b) : on.Remove(b))
					Call(b, b.enabled ? "OnEnable" : "OnDisable");
				if (b.enabled && started.Add(b))
					Call(b, "Start");
			}
			foreach (var b in all.Where(b => b.enabled))
				Call(b, "Update");
			foreach (var r in routines.Where(r => time >= r.at).ToList()) {
				routines.Remove(r);
				Run(r.routine);
			}
			keyUp = null;
		}

		// Runs to the next yield
		internal static void Run (IEnumerator routine) {
			if (routine.MoveNext())
				routines.Add((routine, time + (routine.Current is WaitForSeconds w ? w.seconds : Time.deltaTime)));
		}

		internal static void Call (object target, string method) {
			target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, null);
		}

		internal static void Record (string what) { log.Add(what); Console.WriteLine("{0:0.00} s: {1}", time, what); }
	}
}
