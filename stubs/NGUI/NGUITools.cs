// Stands in for the UI package's static helpers.
using UnityEngine;

public static class NGUITools {
	// Both ends included.
	public static int RandomRange(int min, int max) {
		return Random.Range(min, max + 1);
	}
}
