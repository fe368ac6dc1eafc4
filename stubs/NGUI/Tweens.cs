// Stands in for the UI package's tweener base and its position tween.
using UnityEngine;

public abstract class UITweener : MonoBehaviour {
	public float duration = 1f;
	public float factor;
	bool forward = true;

	public void PlayForward() {
		forward = true;
		enabled = true;
	}

	public void PlayReverse() {
		forward = false;
		enabled = true;
	}

	// Back to the start of the direction last played, applied at once.
	public void ResetToBeginning() {
		factor = forward ? 0f : 1f;
		OnUpdate(factor);
	}

	void Update() {
		float step = duration > 0f ? Time.deltaTime / duration : 1f;
		factor = Mathf.Clamp01(forward ? factor + step : factor - step);
		OnUpdate(factor);
		// Played once: the tweener stops at the end.
		if (factor == (forward ? 1f : 0f)) enabled = false;
	}

	protected abstract void OnUpdate(float factor);
}

public class TweenPosition : UITweener {
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor) {
		transform.localPosition = Vector3.Lerp(from, to, factor);
	}
}
