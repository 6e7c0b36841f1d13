using UnityEngine;
using RenleDex;

/// <summary>
/// A belt on a platform. Objects affected by movement modifiers within half its length of it get
/// on (GameController) and go faster its way, slower against it.
/// </summary>
public class Treadmill : TTAttachableObject {
	public float length;
	/// <summary>
	/// Part of an object's speed added going the belt's way, taken away going against it.
	/// </summary>
	public float speedChange = 0.5f;

	protected override void SetObjectProperties() {
		base.SetObjectProperties();
		movementModifier = true;
	}

	public override void Prepare() {
		base.Prepare();
		// Level units to platform coordinates, as for the coordinate itself.
		length = config.length * 0.02f;
	}
}
