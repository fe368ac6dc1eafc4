// Stand-in for the Unity engine's Transform: keeps local position, rotation and scale and the parent;
// world values are worked out through the parent chain, so children follow their parent.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

public class Transform : Component, IEnumerable {
	Vector3 lp = Vector3.zero, ls = Vector3.one;
	Quaternion lr = Quaternion.identity;
	Transform par;
	internal List<Transform> children = new List<Transform>();

	public Vector3 localPosition { get { return lp; } set { lp = value; } }
	public Quaternion localRotation { get { return lr; } set { lr = value; } }
	public Vector3 localScale { get { return ls; } set { ls = value; } }
	public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }

	public Vector3 position {
		get { return (object)par == null ? lp : par.TransformPoint(lp); }
		set { lp = (object)par == null ? value : par.InverseTransformPoint(value); }
	}
	public Quaternion rotation {
		get { return (object)par == null ? lr : par.rotation * lr; }
		set { lr = (object)par == null ? value : Quaternion.Inverse(par.rotation) * value; }
	}
	public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
	public Vector3 lossyScale { get { return (object)par == null ? ls : Vector3.Mul(par.lossyScale, ls); } }

	public Vector3 forward { get { return rotation * Vector3.forward; } }
	public Vector3 right { get { return rotation * Vector3.right; } }
	public Vector3 up { get { return rotation * Vector3.up; } }

	public Transform parent { get { return par; } set { SetParent(value, true); } }
	public Transform root { get { return (object)par == null ? this : par.root; } }

	public void SetParent(Transform p, bool worldPositionStays = true) {
		Vector3 pos = position, scale = lossyScale;
		Quaternion rot = rotation;
		if ((object)par != null) par.children.Remove(this);
		par = p;
		if ((object)p != null) p.children.Add(this);
		if (worldPositionStays) {
			position = pos;
			rotation = rot;
			ls = (object)p == null ? scale : Div(scale, p.lossyScale);
		}
	}

	public Vector3 TransformPoint(Vector3 p) {
		Vector3 v = lp + lr * Vector3.Mul(ls, p);
		return (object)par == null ? v : par.TransformPoint(v);
	}
	public Vector3 InverseTransformPoint(Vector3 p) {
		Vector3 v = (object)par == null ? p : par.InverseTransformPoint(p);
		return Div(Quaternion.Inverse(lr) * (v - lp), ls);
	}
	public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

	// Component-wise division; a zero scale gives 0 on that axis.
	static Vector3 Div(Vector3 a, Vector3 b) {
		return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
	}

	public int childCount { get { return children.Count; } }
	public Transform GetChild(int i) { return children[i]; }
	/// <summary>
	/// Only a direct child whose name matches exactly is found; Unity's Find also takes a
	/// slash-separated path down the hierarchy, which finds nothing here.
	/// </summary>
	public Transform Find(string name) {
		foreach (Transform c in children)
			if (c.gameObject.name == name) return c;
		return null;
	}

	public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }
}

}
