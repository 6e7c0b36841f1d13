using UnityEngine;
using RenleDex;

/// <summary>
/// An attachable object that walks along its platform, slower on corners, faster or slower on a
/// treadmill.
/// </summary>
public class TTMovingAttachableObject : TTAttachableObject {
	public float nonModifiedSpeed;
	public float platformSpeed;
	public Treadmill treadmill;

	public override void Prepare() {
		nonModifiedSpeed = Constants.kCommonSpeed;
		base.Prepare();
	}

	/// <summary>
	/// platformSpeed is nonModifiedSpeed times the corner multiplier of the current piece and the
	/// treadmill's speed change, added going its way and taken away going against it.
	/// </summary>
	protected virtual void UpdatePlatformSpeed() {
		platformSpeed = nonModifiedSpeed;
		if (attachedPiece != null && attachedPiece.isCircular) {
			platformSpeed *= attachedPiece.isConvex ? Constants.kConvexCornerSpeedMultiplier : Constants.kConcaveCornerSpeedMultiplier;
		}
		if (treadmill != null) {
			platformSpeed *= treadmill.clockwiseDirection == clockwiseDirection ? 1 + treadmill.speedChange : 1 - treadmill.speedChange;
		}
	}

	public void GotOnTreadmill(Treadmill aTreadmill) {
		treadmill = aTreadmill;
		UpdatePlatformSpeed();
	}

	public void GotOffTreadmill(Treadmill aTreadmill) {
		if (treadmill == aTreadmill) {
			treadmill = null;
		}
		UpdatePlatformSpeed();
	}

	protected override void UpdateWithDelta(float delta) {
		base.UpdateWithDelta(delta);

		if (attachmentState == TTAttachmentState.Attached && attachedPlatform != null) {
			UpdatePlatformSpeed();
			SetPlatformCoordinateMod(platformCoordinate + (clockwiseDirection ? platformSpeed : -platformSpeed) * delta);
			UpdatePostureFromAttachement(transform);
		}
	}
}
