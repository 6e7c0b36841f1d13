using UnityEngine;

/// <summary>
/// A point of a platform outline: the piece it lies on, the angle the body takes there and the
/// position relative to the platform.
/// </summary>
public struct PlatformPositioning
{
	public PlatformPiece piece;
	public float angle;
	public Vector2 localPos;
}
