using UnityEngine;

/// <summary>
/// Frees what a cleared level left behind.
/// </summary>
public static class Wrapper {
	public static void cleanup() {
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
}
