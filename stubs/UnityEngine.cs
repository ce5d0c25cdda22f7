// A plain stand-in for the Unity engine, not the engine: only the members that the game's scripts
// call, with a frame loop (Engine.Run) that plays the host's part. Nothing is drawn or heard.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<Timed> invokes = new List<Timed>();
		static readonly List<Timed> routines = new List<Timed>();
		static readonly List<Timed> doomed = new List<Timed>();
		// Tweens step on this, once a frame.
		internal static event Action Frame;
		static int frame;
		internal static double Now => frame / 60.0;

		internal class Timed {
			public double at, every;
			public MonoBehaviour owner;
			public string name;
			public IEnumerator steps;
			public GameObject target;
		}

		/// <summary>A prefab: an object kept out of the scene, to be instantiated.</summary>
		public static GameObject Prefab(string name, string tag) {
			GameObject prefab = new GameObject(name) { tag = tag };
			scene.Remove(prefab);
			return prefab;
		}

		/// <summary>Runs frames of 1/60 s: Start and Update, then due Invokes, coroutine steps, tweens
		/// and delayed Destroys.</summary>
		public static void Run(float seconds) {
			for (int n = (int)Math.Round(seconds * 60); n > 0; n--) {
				frame++;
				Time.deltaTime = 1f / 60;
				foreach (GameObject go in scene.ToArray())
					foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
						if (go.activeSelf) {
							if (!b.started) {
								b.started = true;
								b.Call("Start");
							}
							b.Call("Update");
						}
				foreach (Timed i in Due(invokes)) {
					if (i.every > 0) i.at += i.every; else invokes.Remove(i);
					i.owner.Call(i.name);
				}
				foreach (Timed r in Due(routines)) Step(r);
				Frame?.Invoke();
				foreach (Timed d in Due(doomed)) {
					doomed.Remove(d);
					Remove(d.target);
				}
			}
		}

		/// <summary>Removes every object, as a scene unload.</summary>
		public static void Unload() {
			foreach (GameObject go in scene.ToArray()) Remove(go);
			invokes.Clear();
			routines.Clear();
			doomed.Clear();
			Frame = null;
		}

		// A removed object's scripts get OnDestroy, as in the engine.
		static void Remove(GameObject go) {
			if (scene.Remove(go))
				foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>()) b.Call("OnDestroy");
		}

		static IEnumerable<Timed> Due(List<Timed> list) =>
			list.Where(t => t.at <= Now + 1e-6).ToArray().Where(list.Contains);

		internal static void Invoke(MonoBehaviour owner, string name, double delay, double every) =>
			invokes.Add(new Timed { at = Now + delay, every = every, owner = owner, name = name });

		internal static void CancelInvoke(MonoBehaviour owner, string name) =>
			invokes.RemoveAll(i => i.owner == owner && i.name == name);

		internal static void StartCoroutine(MonoBehaviour owner, string name) {
			Timed r = new Timed { owner = owner, name = name, steps = (IEnumerator)owner.Call(name) };
			routines.Add(r);
			Step(r);
		}

		internal static void StopCoroutine(MonoBehaviour owner, string name) =>
			routines.RemoveAll(r => r.owner == owner && r.name == name);

		static void Step(Timed r) {
			if (!r.steps.MoveNext()) routines.Remove(r);
			else r.at = Now + (r.steps.Current is WaitForSeconds w ? w.seconds : 1 / 60.0);
		}

		internal static void Destroy(GameObject target, float delay) =>
			doomed.Add(new Timed { at = Now + delay, target = target });
	}

	public class Object {
		public string name;

		/// <summary>
		/// Only the name, tag and position carry over. Unity copies the object with its components
		/// and applies the rotation; this stub ignores rotation and adds no components.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			GameObject clone = new GameObject(original.name + "(Clone)") { tag = original.tag };
			clone.transform.position = position;
			return clone;
		}

		public static void Destroy(Object obj, float t = 0) => Engine.Destroy(obj as GameObject, t);
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public readonly Transform transform = new Transform();
		internal readonly List<Component> components = new List<Component>();
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name) {
			this.name = name;
			Engine.scene.Add(this);
		}

		public void SetActive(bool value) => activeSelf = value;

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			(component as MonoBehaviour)?.Call("Awake");
			return component;
		}

		public static GameObject Find(string name) => Active().FirstOrDefault(g => g.name == name);

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

		public static GameObject[] FindGameObjectsWithTag(string tag) => Active().Where(g => g.tag == tag).ToArray();

		static IEnumerable<GameObject> Active() => Engine.scene.Where(g => g.activeSelf);
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
	}

	public class Transform {
		public Vector3 position;
	}

	public class MonoBehaviour : Component {
		internal bool started;

		internal object Call(string method) =>
			GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);

		public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time, 0);

		public void InvokeRepeating(string methodName, float time, float repeatRate) =>
			Engine.Invoke(this, methodName, time, repeatRate);

		public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);

		public void StartCoroutine(string methodName) => Engine.StartCoroutine(this, methodName);

		public void StopCoroutine(string methodName) => Engine.StopCoroutine(this, methodName);
	}

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class Camera : Component {
		public Color backgroundColor;
	}

	public class Material {
		public Color color;
	}

	public class SpriteRenderer : Component {
		public readonly Material material = new Material();
	}

	public class Canvas : Component {
	}

	public class AudioSource : Component {
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Quaternion {
		public static Quaternion identity => new Quaternion();
	}

	public static class Time {
		public static float deltaTime;
	}

	public static class Random {
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) => random.Next(min, max);
		/// <summary>
		/// Unity's float Range can return b; NextDouble stays below 1, so this stub never does.
		/// </summary>
		public static float Range(float a, float b) => a + (float)random.NextDouble() * (b - a);
	}

	/// <summary>
	/// Values are kept in memory only and last until the process ends, whereas Unity's PlayerPrefs
	/// are saved to disk between runs.
	/// </summary>
	public static class PlayerPrefs {
		static readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public static float GetFloat(string key, float defaultValue) =>
			floats.TryGetValue(key, out float value) ? value : defaultValue;
		public static void SetFloat(string key, float value) => floats[key] = value;
	}

	public enum SystemLanguage { Chinese, ChineseSimplified, English, Unknown }

	public static class Application {
		/// <summary>
		/// Read from the current UI culture, which the tests set, rather than from the device
		/// language, and narrowed to these four values.
		/// </summary>
		public static SystemLanguage systemLanguage {
			get {
				CultureInfo culture = CultureInfo.CurrentUICulture;
				if (culture.Name == "zh-CN" || culture.Name.StartsWith("zh-Hans")) return SystemLanguage.ChineseSimplified;
				if (culture.TwoLetterISOLanguageName == "zh") return SystemLanguage.Chinese;
				return culture.TwoLetterISOLanguageName == "en" ? SystemLanguage.English : SystemLanguage.Unknown;
			}
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text;
		public Color color;
	}
}
