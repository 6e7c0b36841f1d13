using System.Collections;
using UnityEngine;
using RenleDex;

/// <summary>
/// A level object that sits on a platform outline at a coordinate along it. clockwiseDirection
/// true means its way along the outline is the one where the coordinate grows.
/// </summary>
public class TTAttachableObject : TTGameObject {
	public PlatformObject attachedPlatform;
	public double platformCoordinate;
	public bool clockwiseDirection;
	public TTAttachmentState attachmentState;
	public PlatformPiece attachedPiece;

	/// <summary>
	/// Distance off the outline along the piece's outward side, used when usePerpCoordinate is
	/// set. overrideZ is the z the object is placed at (0 unless a subclass sets it before
	/// base.Prepare).
	/// </summary>
	public float perpCoordinate;
	public bool usePerpCoordinate;
	public float overrideZ;

	// The portal ahead that was told the object is near, and the portal the object last came out
	// of, which does not take it back until it has moved away.
	Portal nearPortal;
	bool nearPortalClockwise;
	Portal exitPortal;

	public TTAttachableObjectConfig GetAttachableConfig() {
		return (TTAttachableObjectConfig)config;
	}

	protected override void SetConfig(IDictionary objectDictionary) {
		config = new TTAttachableObjectConfig().Init(objectDictionary);
	}

	public override TTObject FinalizeLoadingWithLevelObjectsDictionary(IDictionary levelObjectsDictionary) {
		base.FinalizeLoadingWithLevelObjectsDictionary(levelObjectsDictionary);

		TTAttachableObjectConfig attachableConfig = GetAttachableConfig();
		string platformId = attachableConfig.attachedPlatform;
		if (platformId != null && levelObjectsDictionary.Contains(platformId)) {
			attachedPlatform = levelObjectsDictionary[platformId] as PlatformObject;
		}
		platformCoordinate = attachableConfig.platformCoordinate;
		clockwiseDirection = attachableConfig.clockwiseDirection;

		return this;
	}

	/// <summary>
	/// Attaches the object and poses it on its platform; without a platform it stands at its
	/// screen position.
	/// </summary>
	public override void Prepare() {
		base.Prepare();

		if (attachedPlatform != null) {
			attachmentState = TTAttachmentState.Attached;
			SetPlatformCoordinateMod(platformCoordinate);
			UpdatePostureFromAttachement(transform);
		} else {
			transform.localPosition = config.initialScreenPosition * 0.02f;
		}
	}

	/// <summary>
	/// Sets the coordinate wrapped into [0, circumference) of the attached platform.
	/// </summary>
	public void SetPlatformCoordinateMod(double coord) {
		if (attachedPlatform != null) {
			double circumference = attachedPlatform.platform.circumference;
			if (circumference > 0) {
				coord %= circumference;
				if (coord < 0) {
					coord += circumference;
				}
			}
		}
		platformCoordinate = coord;
	}

	/// <summary>
	/// Places t at the platform point of the coordinate (plus perpCoordinate off the outline when
	/// used) in level space, turned like the outline there, and notes the piece.
	/// </summary>
	public virtual void UpdatePostureFromAttachement(Transform t) {
		if (attachedPlatform == null) {
			return;
		}

		PlatformPositioning positioning = attachedPlatform.platform.GetPositioning(platformCoordinate);
		attachedPiece = positioning.piece;

		Vector3 pos = (Vector3)positioning.localPos + attachedPlatform.globalPos;
		if (usePerpCoordinate) {
			// The outward side of a posture turned by -angle degrees is (sin angle, cos angle).
			float angle = Utils.D_TO_R(positioning.angle);
			pos.x += Mathf.Sin(angle) * perpCoordinate;
			pos.y += Mathf.Cos(angle) * perpCoordinate;
		}
		pos.z = overrideZ;
		t.localPosition = pos;
		t.localEulerAngles = new Vector3(0, 0, -positioning.angle);
	}

	public void ReturnToDefaultZOrder() {
		Vector3 pos = transform.localPosition;
		pos.z = overrideZ;
		transform.localPosition = pos;
	}

	/// <summary>
	/// Distance along the outline when both are on the same platform; float.MaxValue otherwise.
	/// </summary>
	public float DistanceToAttachableObject(TTAttachableObject other) {
		if (attachedPlatform == null || other.attachedPlatform != attachedPlatform) {
			return float.MaxValue;
		}
		return attachedPlatform.platform.DistanceBetweenCoords(platformCoordinate, other.platformCoordinate);
	}

	/// <summary>
	/// Called each frame while the object is within kPortalCollisionDistance of the portal. A
	/// portal ahead is told the object is near; once the object reaches it going the same way,
	/// it comes out at the partner portal, which does not send it back until it has moved away.
	/// </summary>
	public void CollidingWithPortal(Portal portal) {
		if (portal == exitPortal || portal.portalPartner == null || attachmentState != TTAttachmentState.Attached || portal.attachedPlatform != attachedPlatform) {
			return;
		}

		float ahead = attachedPlatform.platform.DirectionalDistance(platformCoordinate, portal.platformCoordinate, clockwiseDirection ? 1f : -1f);
		if (ahead > 0) {
			if (nearPortal != portal) {
				nearPortal = portal;
				nearPortalClockwise = clockwiseDirection;
				portal.BounceForPlayerNear(this);
			}
		} else if (nearPortal == portal) {
			nearPortal = null;
			if (nearPortalClockwise != clockwiseDirection) {
				// Turned round before reaching it.
				portal.PlayerNoLongerNear(this);
				return;
			}

			Portal partner = portal.portalPartner;
			portal.BounceForPlayerEnter(this);
			attachedPlatform = partner.attachedPlatform;
			SetPlatformCoordinateMod(partner.platformCoordinate);
			exitPortal = partner;
			partner.BounceForPlayerExit(this);
			UpdatePostureFromAttachement(transform);
			DidTeleport();
		}
	}

	protected virtual void DidTeleport() {
	}

	protected override void UpdateWithDelta(float delta) {
		if (nearPortal != null && DistanceToAttachableObject(nearPortal) >= Constants.kPortalCollisionDistance) {
			nearPortal.PlayerNoLongerNear(this);
			nearPortal = null;
		}
		if (exitPortal != null && DistanceToAttachableObject(exitPortal) >= Constants.kPortalCollisionDistance) {
			exitPortal = null;
		}
	}
}
