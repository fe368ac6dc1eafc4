using UnityEngine;

/// <summary>
/// The pixel range that a Lever's graphic may move within.
/// </summary>
public class LeverBoundary {
	public Vector2 min = Vector2.zero;
	public Vector2 max = Vector2.zero;
}
