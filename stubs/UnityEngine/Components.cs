// Stand-in for the Unity engine's built-in components and assets (plain, for running the game's scripts without
// Unity: nothing is drawn and no sound is made; they keep the state the scripts set): Camera, audio, particles,
// renderers, materials and the old GUI elements.
using System;

namespace UnityEngine {

public class Camera : Behaviour {
	public float fieldOfView = 60;

	// The first enabled camera on an active object tagged "MainCamera".
	public static Camera main {
		get {
			foreach (GameObject g in Player.scene)
				if (g.tag == "MainCamera" && !g.destroyed && g.activeInHierarchy)
					foreach (Component c in g.components) {
						Camera cam = c as Camera;
						if ((object)cam != null && cam.enabled) return cam;
					}
			return null;
		}
	}

	// Perspective: p.z is the distance in front; the screen centre lies on the camera's forward axis.
	public Vector3 ScreenToWorldPoint(Vector3 p) {
		float h = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * p.z;
		float w = h * Screen.width / Screen.height;
		Vector3 local = new Vector3((p.x / Screen.width * 2 - 1) * w, (p.y / Screen.height * 2 - 1) * h, p.z);
		return transform.position + transform.rotation * local;
	}
}

public class AudioClip : Object {
	public float length { get; private set; }

	public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
		AudioClip c = new AudioClip();
		c.name = name;
		c.length = frequency > 0 ? (float)lengthSamples / frequency : 0;
		return c;
	}
}

public enum AudioRolloffMode { Logarithmic, Linear, Custom }

public class AudioSource : Behaviour {
	public AudioClip clip;
	public float pitch = 1;
	public float volume = 1;
	public bool loop;
	public bool playOnAwake = true;
	public AudioRolloffMode rolloffMode;
	public bool isPlaying { get; private set; }

	// As in Unity, nothing plays without a clip.
	public void Play() { isPlaying = clip != null; }
	public void Stop() { isPlaying = false; }
}

public class ParticleSystem : Component {
	public bool enableEmission = true;
	public int maxParticles = 1000;
	public bool isPlaying { get; private set; }

	public void Play() { isPlaying = true; }
	public void Stop() { isPlaying = false; }
}

public class ParticleEmitter : Component {
	public bool enabled = true;
}

public class Material : Object {
	public Color color = Color.white;

	public Material(string name) { this.name = name; }
}

public class Renderer : Component {
	public bool enabled = true;
	public Material material;
}

public class MeshRenderer : Renderer { }

public class GUITexture : Behaviour {
	public Rect pixelInset;

	public bool HitTest(Vector3 screenPosition) { return pixelInset.Contains(screenPosition); }
}

public class GUIText : Behaviour {
	public string text = "";
	public int fontSize;
}

}
