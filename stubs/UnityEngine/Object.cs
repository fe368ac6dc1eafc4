// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour), plain,
// for running the game's scripts without Unity: nothing is drawn; it keeps the state the scripts set and delivers
// their messages (Awake, OnEnable, Start, Update...) through reflection, as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public class Object {
	static int lastId;
	internal int id = ++lastId;
	internal bool destroyed, dying;
	string objName = "";

	public virtual string name { get { return objName; } set { objName = value; } }

	// A destroyed object compares equal to null, as in Unity.
	static bool Dead(Object o) { return (object)o == null || o.destroyed; }
	public static bool operator ==(Object a, Object b) {
		if (Dead(a) || Dead(b)) return Dead(a) && Dead(b);
		return ReferenceEquals(a, b);
	}
	public static bool operator !=(Object a, Object b) { return !(a == b); }
	public static implicit operator bool(Object o) { return !Dead(o); }
	public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && destroyed); }
	public override int GetHashCode() { return id; }
	public override string ToString() { return name + " (" + GetType().FullName + ")"; }

	public static void Destroy(Object o) {
		// A Transform is ignored without a word here, while Unity refuses to destroy one and logs
		// an error.
		if (Dead(o) || o is Transform || Player.toDestroy.Contains(o)) return;
		Player.toDestroy.Add(o);
	}

	// Only prefab handles from Resources.Load can be copied: the registered builder makes a fresh one.
	public static Object Instantiate(Object original) {
		GameObject g = original as GameObject;
		if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
		// Unity also clones scene objects and components; here anything but a Resources.Load
		// handle throws.
		if (g == null || g.prefab == null) throw new ArgumentException("Only prefabs from Resources.Load can be instantiated here: " + original);
		return Player.Build(Player.prefabs[g.prefab], g.prefab + "(Clone)");
	}

	/// <summary>
	/// Only components are gathered, so asking for GameObject gives an empty array, where Unity
	/// returns the active game objects.
	/// </summary>
	public static T[] FindObjectsOfType<T>() where T : Object {
		List<T> found = new List<T>();
		foreach (GameObject g in Player.scene)
			if (g.activeInHierarchy)
				foreach (Component c in g.components)
					if (c is T) found.Add((T)(object)c);
		return found.ToArray();
	}
}

public class GameObject : Object {
	internal List<Component> components = new List<Component>();
	internal string prefab; // set on the handles Resources.Load returns (not in the scene)
	Transform tr;
	bool active = true;

	/// <summary>
	/// Any string is accepted here, whereas Unity throws when a tag isn't defined in the project.
	/// </summary>
	public string tag = "Untagged";
	public int layer;

	public GameObject(string name) : this(name, true) { }
	internal GameObject(string name, bool inScene) {
		this.name = name;
		tr = new Transform();
		tr.gameObject = this;
		components.Add(tr);
		if (inScene) Player.scene.Add(this);
	}

	public Transform transform { get { return tr; } }
	public bool activeSelf { get { return active; } }
	public bool activeInHierarchy {
		get { return active && (tr.parent == null || tr.parent.gameObject.activeInHierarchy); }
	}

	public void SetActive(bool value) {
		if (value == active) return;
		active = value;
		Player.RefreshTree(this);
	}

	public Component AddComponent(Type type) {
		Component c = (Component)Activator.CreateInstance(type);
		c.gameObject = this;
		components.Add(c);
		MonoBehaviour m = c as MonoBehaviour;
		if (m != null) Player.behaviours.Add(m);
		Player.Refresh(c);
		return c;
	}
	public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

	public Component GetComponent(Type type) {
		foreach (Component c in components)
			if (type.IsInstanceOfType(c)) return c;
		return null;
	}
	public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

	// Self, then active children depth first.
	public T GetComponentInChildren<T>() where T : Component {
		if (!activeInHierarchy) return null;
		T c = GetComponent<T>();
		if (c != null) return c;
		foreach (Transform t in tr.children) {
			c = t.gameObject.GetComponentInChildren<T>();
			if (c != null) return c;
		}
		return null;
	}

	/// <summary>
	/// Matches the whole name only; Unity also reads a name with slashes as a path down the
	/// hierarchy.
	/// </summary>
	public static GameObject Find(string name) {
		foreach (GameObject g in Player.scene)
			if (g.name == name && g.activeInHierarchy) return g;
		return null;
	}

	public void SendMessage(string methodName) { Player.Send(this, methodName, null); }
	public void SendMessage(string methodName, object value) { Player.Send(this, methodName, value); }

	public Renderer renderer { get { return GetComponent<Renderer>(); } }
	public Collider collider { get { return GetComponent<Collider>(); } }
	public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
	public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
	public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
	public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
}

public class Component : Object {
	internal bool awoken, live, started;

	public GameObject gameObject { get; internal set; }
	public Transform transform { get { return gameObject.transform; } }
	public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
	public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

	public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
	public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
	public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
	public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }

	public Renderer renderer { get { return gameObject.renderer; } }
	public Collider collider { get { return gameObject.collider; } }
	public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
	public GUITexture guiTexture { get { return gameObject.guiTexture; } }
	public ParticleSystem particleSystem { get { return gameObject.particleSystem; } }
	public ParticleEmitter particleEmitter { get { return gameObject.particleEmitter; } }
}

public class Behaviour : Component {
	bool on = true;
	public bool enabled {
		get { return on; }
		set { if (on == value) return; on = value; Player.Refresh(this); }
	}
}

public class MonoBehaviour : Behaviour {
	// Runs to the first yield now; `yield return null` resumes it next frame, after Update.
	public void StartCoroutine(IEnumerator routine) {
		if (!gameObject.activeInHierarchy) {
			Debug.LogError("Coroutine couldn't be started because " + gameObject.name + " is inactive");
			return;
		}
		Routine r = new Routine();
		r.owner = this;
		r.e = routine;
		if (Player.Step(this, routine)) Player.coroutines.Add(r);
	}
}

[AttributeUsage(AttributeTargets.Class)]
public class AddComponentMenuAttribute : Attribute {
	public AddComponentMenuAttribute(string menuName) { }
}

[AttributeUsage(AttributeTargets.Field)]
public class HideInInspectorAttribute : Attribute { }

}
