using UnityEngine;

/// <summary>
/// Makes instances of the prefabs under Resources by name.
/// </summary>
public static class PoolManager {
	public static GameObject make(string name) {
		return (GameObject)Object.Instantiate(Resources.Load(name, typeof(GameObject)));
	}
}
