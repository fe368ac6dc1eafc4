// Stand-in for the Unity engine's player (plain, for running the game's scripts without Unity; nothing is drawn
// and no sound is made): the host registers scenes and prefabs built in code and runs frames; the player loop
// wakes objects, sends the per-frame messages, steps physics and destroys what was marked. Also Time, Input,
// Screen, Application, Resources, PlayerPrefs, Debug and LayerMask.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine {

// What Unity's player does; the example and the tests call these.
public static class Host {
	public static void RegisterScene(int index, Action build) { Player.scenes[index] = build; }
	public static void RegisterPrefab(string name, Func<GameObject> build) { Player.prefabs[name] = build; }
	public static void LoadScene(int index) { Player.Load(index); }
	public static void Frame() { Player.Frame(); }
	public static void Frames(int count) { for (int i = 0; i < count; i++) Player.Frame(); }

	// Destroys every object at once (no messages) and forgets pending work; registrations stay.
	public static void Reset() {
		Player.Clear(false);
		Player.pendingLevel = -1;
		Player.acc = 0;
		Time.timeScale = 1;
		Time.fixedDeltaTime = 0.02f;
		Time.deltaTime = 0;
		Time.time = 0;
		Time.frameCount = 0;
		Input.Clear();
	}
}

internal class Routine {
	internal MonoBehaviour owner;
	internal IEnumerator e;
	internal bool stopped;
}

internal static class Player {
	internal static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
	internal static Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
	internal static List<GameObject> scene = new List<GameObject>();
	internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
	internal static List<Object> toDestroy = new List<Object>();
	internal static List<Routine> coroutines = new List<Routine>();
	internal static int pendingLevel = -1;
	internal static float acc;
	static int building;
	static Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

	// Nothing wakes while a builder runs; afterwards every object active in the hierarchy wakes in creation order.
	internal static GameObject Build(Func<GameObject> build, string rootName) {
		GameObject root;
		building++;
		try { root = build(); }
		finally { building--; }
		if (root != null && rootName != null) root.name = rootName;
		if (building == 0)
			foreach (GameObject g in scene.ToArray())
				foreach (Component c in g.components.ToArray()) Refresh(c);
		return root;
	}

	internal static void Load(int index) {
		if (!scenes.ContainsKey(index)) {
			Debug.LogError("Scene " + index + " couldn't be loaded: it is not registered");
			return;
		}
		Clear(true);
		Application.loadedLevel = index;
		Build(delegate { scenes[index](); return null; }, null);
	}

	// Destroys every scene object; with messages, live components get OnDisable first.
	internal static void Clear(bool messages) {
		if (messages)
			foreach (GameObject g in scene.ToArray())
				if (!g.destroyed && g.transform.parent == null) Kill(g);
		foreach (GameObject g in scene) {
			g.destroyed = true;
			foreach (Component c in g.components) c.destroyed = true;
		}
		scene.Clear();
		behaviours.Clear();
		coroutines.Clear();
		toDestroy.Clear();
		Physics.Clear();
	}

	// Awake once when first active in the hierarchy; OnEnable / OnDisable as it goes live or not.
	internal static void Refresh(Component c) {
		if (building > 0 || c.destroyed) return;
		MonoBehaviour m = c as MonoBehaviour;
		if (!c.awoken) {
			if (c.dying || !c.gameObject.activeInHierarchy) return;
			c.awoken = true;
			if ((object)m != null) Call(m, "Awake", null);
		}
		Behaviour b = c as Behaviour;
		bool active = !c.dying && c.gameObject.activeInHierarchy;
		bool on = active && ((object)b == null || b.enabled);
		if (on == c.live) return;
		c.live = on;
		if (on) {
			AudioSource s = c as AudioSource;
			if ((object)s != null && s.playOnAwake && s.clip != null) s.Play();
			if ((object)m != null) Call(m, "OnEnable", null);
		}
		else if ((object)m != null) {
			if (!active)
				foreach (Routine r in coroutines)
					if (ReferenceEquals(r.owner, m)) r.stopped = true;
			Call(m, "OnDisable", null);
		}
	}

	internal static void RefreshTree(GameObject g) {
		foreach (Component c in g.components.ToArray()) Refresh(c);
		foreach (Transform t in g.transform.children.ToArray()) RefreshTree(t.gameObject);
	}

	// OnDisable for the live components of g and its children, then they are gone.
	static void Kill(GameObject g) {
		Mark(g, true);
		RefreshTree(g);
		Mark(g, false);
		if (g.transform.parent != null) g.transform.parent = null;
	}

	static void Mark(GameObject g, bool dying) {
		foreach (Component c in g.components) {
			if (dying) c.dying = true;
			else c.destroyed = true;
		}
		if (dying) g.dying = true;
		else g.destroyed = true;
		foreach (Transform t in g.transform.children) Mark(t.gameObject, dying);
	}

	static void DestroyNow(Object o) {
		if (o.destroyed) return;
		GameObject g = o as GameObject;
		Component c = o as Component;
		if ((object)g != null) Kill(g);
		else if ((object)c != null) {
			c.dying = true;
			Refresh(c);
			c.destroyed = true;
			c.gameObject.components.Remove(c);
		}
		else o.destroyed = true;
	}

	static MethodInfo Find(Type type, string name) {
		Dictionary<string, MethodInfo> byName;
		if (!methods.TryGetValue(type, out byName)) methods[type] = byName = new Dictionary<string, MethodInfo>();
		MethodInfo found;
		if (byName.TryGetValue(name, out found)) return found;
		for (Type t = type; found == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
			foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (mi.Name == name && mi.GetParameters().Length <= 1) { found = mi; break; }
		byName[name] = found;
		return found;
	}

	// Calls a script's message if its class has it; an exception is logged and the loop goes on, as in Unity.
	internal static void Call(MonoBehaviour m, string name, object arg) {
		MethodInfo mi = Find(m.GetType(), name);
		if (mi == null) return;
		try { mi.Invoke(m, mi.GetParameters().Length == 0 ? null : new object[] { arg }); }
		catch (TargetInvocationException e) { Debug.LogError(e.InnerException.ToString()); }
	}

	internal static void Send(GameObject g, string name, object arg) {
		if (!g.activeInHierarchy) return;
		foreach (Component c in g.components.ToArray()) {
			MonoBehaviour m = c as MonoBehaviour;
			if ((object)m != null && !m.destroyed) Call(m, name, arg);
		}
	}

	internal static bool Step(MonoBehaviour m, IEnumerator e) {
		try { return e.MoveNext(); }
		catch (Exception ex) { Debug.LogError(ex.ToString()); return false; }
	}

	static void Each(string name) {
		foreach (MonoBehaviour m in behaviours.ToArray())
			if (m.live && m.started && !m.destroyed) Call(m, name, null);
	}

	static void StartAll() {
		foreach (MonoBehaviour m in behaviours.ToArray())
			if (m.live && !m.started && !m.destroyed) {
				m.started = true;
				Call(m, "Start", null);
			}
	}

	// What was marked by Destroy goes; at the end of a frame, and before the next one for what the host's
	// commands marked in between (a click belongs to the frame just gone, which ends with its destroys).
	static void DestroyMarked() {
		while (toDestroy.Count > 0) {
			Object o = toDestroy[0];
			toDestroy.RemoveAt(0);
			DestroyNow(o);
		}
		scene.RemoveAll(g => g.destroyed);
		behaviours.RemoveAll(m => m.destroyed);
	}

	internal static void Frame() {
		DestroyMarked();
		Time.frameCount++;
		// Every frame lasts a fixed 1/60 s scaled by timeScale, unlike Unity, where deltaTime is
		// the measured time of the frame.
		float dt = 1f / 60f * Time.timeScale;
		Time.deltaTime = dt;
		Time.time += dt;
		StartAll();
		acc += dt;
		int steps = 0;
		while (Time.timeScale > 0 && acc >= Time.fixedDeltaTime && steps < 10) {
			acc -= Time.fixedDeltaTime;
			steps++;
			Time.deltaTime = Time.fixedDeltaTime;
			Each("FixedUpdate");
			Physics.Step(Time.fixedDeltaTime);
		}
		if (steps == 10) acc = 0;
		Time.deltaTime = dt;
		StartAll();
		Each("Update");
		// Each coroutine moves one step a frame, after Update, whatever it yielded; Unity instead
		// waits on yield instructions such as WaitForSeconds.
		foreach (Routine r in coroutines.ToArray()) {
			if (r.stopped || r.owner.destroyed || !r.owner.gameObject.activeInHierarchy || !Step(r.owner, r.e)) r.stopped = true;
		}
		coroutines.RemoveAll(r => r.stopped);
		Each("LateUpdate");
		DestroyMarked();
		if (pendingLevel >= 0) {
			int level = pendingLevel;
			pendingLevel = -1;
			Load(level);
		}
		Input.Advance();
	}
}

public static class Time {
	public static float deltaTime { get; internal set; }
	public static float fixedDeltaTime = 0.02f;
	public static float timeScale = 1;
	public static float time { get; internal set; }
	public static int frameCount { get; internal set; }
}

public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

public struct Touch {
	public Vector2 position;
	public TouchPhase phase;
}

public enum KeyCode { None = 0, Escape = 27 }

public static class Input {
	static bool touching;
	static Touch touch;
	static List<KeyCode> keys = new List<KeyCode>();

	public static bool multiTouchEnabled;
	public static int touchCount { get { return touching ? 1 : 0; } }
	public static Touch[] touches { get { return touching ? new Touch[] { touch } : new Touch[0]; } }
	public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

	// Host side: one finger held at position (Began, then Moved or Stationary), released (Ended for one frame).
	public static void HoldTouch(Vector2 position) {
		if (!touching || touch.phase == TouchPhase.Ended) {
			touching = true;
			touch.phase = TouchPhase.Began;
		}
		else if (touch.phase != TouchPhase.Began && position != touch.position) touch.phase = TouchPhase.Moved;
		touch.position = position;
	}
	public static void ReleaseTouch() {
		if (touching) touch.phase = TouchPhase.Ended;
	}
	public static void PressKey(KeyCode key) { keys.Add(key); }

	internal static void Advance() {
		keys.Clear();
		if (touch.phase == TouchPhase.Ended) touching = false;
		else touch.phase = TouchPhase.Stationary;
	}
	internal static void Clear() {
		keys.Clear();
		touching = false;
		touch = new Touch();
	}
}

public static class Screen {
	/// <summary>
	/// The screen is a fixed 960 by 640 until SetResolution, unlike Unity, which reports the real
	/// display size.
	/// </summary>
	public static int width { get; private set; } = 960;
	public static int height { get; private set; } = 640;
	public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
}

public static class Application {
	public static int loadedLevel { get; internal set; }
	public static void LoadLevel(int index) { Player.pendingLevel = index; }
	/// <summary>
	/// Opening a link only prints it here; Unity opens it in the browser.
	/// </summary>
	public static void OpenURL(string url) { Console.Out.WriteLine("OpenURL: " + url); }
}

public static class Resources {
	static Dictionary<string, GameObject> handles = new Dictionary<string, GameObject>();

	// A prefab handle: a GameObject outside the scene that Instantiate copies with the registered builder.
	public static Object Load(string name, Type type) {
		if (!Player.prefabs.ContainsKey(name)) return null;
		GameObject g;
		if (!handles.TryGetValue(name, out g)) {
			g = new GameObject(name, false);
			g.prefab = name;
			handles[name] = g;
		}
		return g;
	}
	public static Object Load(string name) { return Load(name, typeof(GameObject)); }
	/// <summary>
	/// Unloads nothing and returns nothing, unlike Unity, which frees unreferenced assets and
	/// returns an AsyncOperation.
	/// </summary>
	public static void UnloadUnusedAssets() { }
}

public static class PlayerPrefs {
	static Dictionary<string, object> values = new Dictionary<string, object>();
	static string file;

	// Host side: forget what is in memory and read path if it exists (lines i:key=3 or f:key=0.5).
	public static void Open(string path) {
		values.Clear();
		file = path;
		if (path == null || !File.Exists(path)) return;
		foreach (string line in File.ReadAllLines(path)) {
			int eq = line.IndexOf('=');
			if (line.Length < 3 || line[1] != ':' || eq < 0) continue;
			string key = line.Substring(2, eq - 2), v = line.Substring(eq + 1);
			if (line[0] == 'i') values[key] = int.Parse(v, CultureInfo.InvariantCulture);
			else values[key] = float.Parse(v, CultureInfo.InvariantCulture);
		}
	}

	/// <summary>
	/// Writes the text file given to Open and does nothing before Open; Unity keeps preferences in
	/// its platform's own store.
	/// </summary>
	public static void Save() {
		if (file == null) return;
		List<string> lines = new List<string>();
		foreach (KeyValuePair<string, object> kv in values) {
			string kind = kv.Value is int ? "i:" : "f:";
			lines.Add(kind + kv.Key + "=" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture));
		}
		File.WriteAllLines(file, lines);
	}

	public static int GetInt(string key, int defaultValue = 0) {
		object v;
		return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
	}
	public static float GetFloat(string key, float defaultValue = 0) {
		object v;
		return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
	}
	public static void SetInt(string key, int value) { values[key] = value; }
	public static void SetFloat(string key, float value) { values[key] = value; }
	public static bool HasKey(string key) { return values.ContainsKey(key); }
}

public static class Debug {
	public static void Log(object message) { Console.Out.WriteLine("LOG: " + message); }
	/// <summary>
	/// The context object is ignored; Unity uses it to point at that object from the console.
	/// </summary>
	public static void Log(object message, Object context) { Log(message); }
	public static void LogWarning(object message) { Console.Out.WriteLine("WARNING: " + message); }
	public static void LogWarning(object message, Object context) { LogWarning(message); }
	public static void LogError(object message) { Console.Out.WriteLine("ERROR: " + message); }
	public static void LogError(object message, Object context) { LogError(message); }
}

public struct LayerMask {
	static string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
	static Dictionary<int, string> layers = new Dictionary<int, string>();

	static string Get(int layer) {
		string n;
		if (layers.TryGetValue(layer, out n)) return n;
		return layer >= 0 && layer < names.Length ? names[layer] : null;
	}
	public static int NameToLayer(string name) {
		for (int i = 0; i < 32; i++)
			if (Get(i) == name) return i;
		return -1;
	}
	public static void SetLayerName(int layer, string name) { layers[layer] = name; }
}

}
