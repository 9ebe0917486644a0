// A stand-in for the Unity engine (not the engine): the player loop that the host drives one frame
// at a time, with time, scenes, resources and quitting.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {
	public static class Engine {
		internal static int frame;
		public static bool quit;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static string pendingLevel;
		static Action buildLevel;
		static List<KeyValuePair<Object, int>> destroys = new List<KeyValuePair<Object, int>>();
		static Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

		/// <summary>Forgets every object, prefab, setting and key, as a new run of the player.</summary>
		public static void Reset() {
			frame = 0;
			quit = false;
			objects.Clear();
			destroys.Clear();
			pendingLevel = null;
			Resources.assets.Clear();
			Input.SetKeys();
			LayerMask.Reset();
			Physics2D.Reset();
		}

		/// <summary>A root object outside the scene, as the editor's prefabs are.</summary>
		public static GameObject NewPrefab(string name) {
			GameObject prefab = new GameObject(name);
			prefab.prefab = true;
			return prefab;
		}

		/// <summary>Builds the first level; Application.LoadLevel builds it again through the same call.</summary>
		public static void LoadFirstLevel(string name, Action build) {
			buildLevel = build;
			Application.loadedLevelName = name;
			build();
		}

		internal static List<GameObject> Live() {
			return objects.Where(g => g.InScene && g.activeInHierarchy).ToList();
		}

		static List<MonoBehaviour> Ready() {
			return Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.born < frame).ToList();
		}

		static void SendToStarted(string message) {
			foreach(MonoBehaviour b in Ready()) {
				if(b.started && !b.IsGone && b.gameObject.activeInHierarchy) {
					Send(b, message);
				}
			}
		}

		/// <summary>One frame: Start, FixedUpdate, physics, Update, OnGUI, then due destroys and a pending level load.</summary>
		public static void Step() {
			frame++;
			foreach(MonoBehaviour b in Ready()) {
				if(!b.started && !b.IsGone && b.gameObject.activeInHierarchy) {
					b.started = true;
					Send(b, "Start");
				}
			}
			// FixedUpdate runs exactly once per frame here, where Unity runs it zero or more times
			// per frame to keep pace with elapsed time.
			SendToStarted("FixedUpdate");
			Physics2D.Step(Live());
			SendToStarted("Update");
			GUI.drawn.Clear();
			SendToStarted("OnGUI");

			foreach(var due in destroys.Where(d => d.Value <= frame).ToList()) {
				destroys.Remove(due);
				DestroyNow(due.Key);
			}
			if(pendingLevel != null) {
				Application.loadedLevelName = pendingLevel;
				pendingLevel = null;
				foreach(GameObject g in objects.Where(g => g.InScene && g.transform.parent is null && !g.keepOnLoad).ToList()) {
					DestroyNow(g);
				}
				buildLevel();
			}
		}

		/// <summary>Calls a message by name on the most derived type that declares it, any visibility.</summary>
		internal static void Send(Component target, string message, object arg = null) {
			Type type = target.GetType();
			string key = type.FullName + "." + message;
			if(!messages.TryGetValue(key, out MethodInfo method)) {
				for(Type t = type; method == null && t != null; t = t.BaseType) {
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == message && m.GetParameters().Length == (arg == null ? 0 : 1));
				}
				messages[key] = method;
			}
			try {
				method?.Invoke(target, arg == null ? null : new[] { arg });
			} catch(TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		internal static void Destroy(Object obj, float delay) {
			destroys.Add(new KeyValuePair<Object, int>(obj, frame + (int)Math.Round(delay / Time.deltaTime)));
		}

		static void DestroyNow(Object obj) {
			if(obj is Component c) {
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			GameObject g = (GameObject)obj;
			g.transform.SetParent(null);
			foreach(GameObject part in g.Hierarchy().ToList()) {
				part.destroyed = true;
				objects.Remove(part);
			}
		}

		/// <summary>Clones a hierarchy into the scene; references into the hierarchy point at the clone.</summary>
		internal static GameObject Clone(GameObject original) {
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(original, null, map);
			root.name = original.name + "(Clone)";
			foreach(var pair in map) {
				for(Type t = pair.Key.GetType(); t != typeof(Component) && t != typeof(GameObject); t = t.BaseType) {
					foreach(FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if(!f.IsDefined(typeof(NonSerializedAttribute), false)) {
							object value = f.GetValue(pair.Key);
							f.SetValue(pair.Value, value is Object o && map.TryGetValue(o, out Object copy) ? copy : value);
						}
					}
				}
			}
			foreach(GameObject g in root.Hierarchy().Where(g => g.activeInHierarchy).ToList()) {
				foreach(Component c in g.components.ToList()) {
					// Only Awake is sent to the clone here. Unity would also send OnEnable to each
					// enabled behaviour.
					Send(c, "Awake");
				}
			}
			return root;
		}

		static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map) {
			GameObject copy = new GameObject(original.name) { layer = original.layer, activeSelf = original.activeSelf };
			copy.transform.SetParent(parent);
			map[original] = copy;
			map[original.transform] = copy.transform;
			foreach(Component c in original.components.Skip(1)) {
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.owner = copy;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach(Transform child in original.transform.children.ToList()) {
				CloneTree(child.gameObject, copy.transform, map);
			}
			return copy;
		}
	}

	public static class Time {
		/// <summary>
		/// This is always 0.02 here, unlike Unity, where deltaTime is the measured length of the
		/// last frame.
		/// </summary>
		public static float deltaTime { get { return 0.02f; } }
		public static float smoothDeltaTime { get { return 0.02f; } }
	}

	public static class Application {
		public static string loadedLevelName { get; internal set; }
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static void Quit() { Engine.quit = true; }
	}

	public static class Resources {
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
		/// <summary>What the editor's Resources folder held: the host registers each path.</summary>
		public static void Add(string path, Object asset) { assets[path] = asset; }
		public static Object Load(string path) { return assets.TryGetValue(path, out Object asset) ? asset : null; }
		public static T Load<T>(string path) where T : Object { return Load(path) as T; }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public enum KeyCode {
		None, Space, Escape, UpArrow, DownArrow, LeftArrow, RightArrow, W, A, S, D, X, Z,
		LeftShift, RightShift, LeftControl, LeftAlt, RightAlt
	}

	public static class Input {
		static HashSet<KeyCode> held = new HashSet<KeyCode>();
		/// <summary>The host sets the keys held this frame.</summary>
		public static void SetKeys(params KeyCode[] keys) { held = new HashSet<KeyCode>(keys); }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		static float Axis(KeyCode plus, KeyCode plus2, KeyCode minus, KeyCode minus2) {
			return (GetKey(plus) || GetKey(plus2) ? 1f : 0f) - (GetKey(minus) || GetKey(minus2) ? 1f : 0f);
		}
		/// <summary>
		/// The axis jumps straight to -1, 0 or 1 here, while Unity's GetAxis eases toward the held
		/// direction over several frames.
		/// </summary>
		public static float GetAxis(string axis) {
			return axis == "Horizontal" ? Axis(KeyCode.RightArrow, KeyCode.D, KeyCode.LeftArrow, KeyCode.A)
				: axis == "Vertical" ? Axis(KeyCode.UpArrow, KeyCode.W, KeyCode.DownArrow, KeyCode.S) : 0f;
		}
		// The engine's default input settings.
		public static bool GetButton(string button) {
			switch(button) {
				case "Jump": return GetKey(KeyCode.Space);
				case "Fire1": return GetKey(KeyCode.LeftControl);
				case "Fire2": return GetKey(KeyCode.LeftAlt);
				case "Fire3": return GetKey(KeyCode.LeftShift);
				default: return false;
			}
		}
	}

	public static class GUI {
		/// <summary>What OnGUI drew this frame, in order: a label's text or a texture's name, and where.</summary>
		public static readonly List<KeyValuePair<string, Rect>> drawn = new List<KeyValuePair<string, Rect>>();
		public static void Label(Rect position, string text, GUIStyle style) { drawn.Add(new KeyValuePair<string, Rect>(text, position)); }
		public static void DrawTexture(Rect position, Texture image) { drawn.Add(new KeyValuePair<string, Rect>(image?.name, position)); }
	}

	public enum EventType { Repaint }

	/// <summary>The GUI event that OnGUI handles: the stand-in sends each frame's OnGUI once, as the repaint pass.</summary>
	public class Event {
		public static readonly Event current = new Event();
		public EventType type = EventType.Repaint;
	}

	public class GUIStyle {
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUIStyleState {
		public Color textColor = Color.black;
	}

	public static class Random {
		static System.Random generator = new System.Random();
		public static void InitState(int seed) { generator = new System.Random(seed); }
		public static float value { get { return (float)generator.NextDouble(); } }
		public static int Range(int min, int max) { return max > min ? generator.Next(min, max) : min; }
		/// <summary>
		/// value never reaches 1, so max is never returned here, while Unity's float Range can
		/// return max.
		/// </summary>
		public static float Range(float min, float max) { return min + value * (max - min); }
	}
}
