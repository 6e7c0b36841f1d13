/*
 * Cheese sealed in glass that cannot be eaten until the glass breaks. While it is attached and
 * unbroken, a player on the same platform who comes close shoves it along. If the piece under it
 * does not face up, it shakes and falls. Update then steps an accelerating fall and asks the level
 * container for a platform hit. Landing reattaches the cheese, shatters the glass and makes it
 * edible; when the break animation finishes, the shared cheese pulse starts.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using RenleDex;

public class GlassCheese : TTAttachableObject {
	public Animator glassBreakAnimator;
	public Animator odorAnimator;
	public SpriteRenderer odorSpriteRenderer;
	public GameObject glowParticleEffect;
	
	public bool glassBroken = false;
	public bool eaten = false;

	public bool verticalFall = false;
	float verticalSpeed;
	public GameObject swiftSprite;

	/// <summary>
	/// Only the first player to start colliding is kept, and only that same player clears it.
	/// </summary>
	Player collidingPlayer;

	/// <summary>
	/// The fall starts at 6.4 units per second and gains 20 units per second every second.
	/// </summary>
	const float kFallSpeed = 6.4f;
	const float kFallAcceleration = 20.0f;
	const float minPushDistance = 0.1f;
	const float maxPushDistance = 0.6f;


	public AudioClip glassCheeseFall;
	public AudioClip glassCheeseBreak;

	public override bool IsEdible() {
		return glassBroken && !eaten;
	}

	protected override void SetObjectProperties() {
		// Set any appropriate object properties.
		base.SetObjectProperties();
		
		isCheese = true;
	}

	public override void Prepare() {
		base.Prepare();
		odorSpriteRenderer.gameObject.SetActive(false);
	}

	void Update() {
		// Falling is no longer simulated once y is 2 units below minus half the screen height.
		if(verticalFall && this.transform.position.y > -Device.orthoScreenHeight*0.5f - 2f){

				float deltaTime = Time.deltaTime;
				// Example: at 60 frames per second the first step moves (6.4 + 20/60)/60, about
				// 0.11 units.
				verticalSpeed += kFallAcceleration*deltaTime;
				float speed = deltaTime*verticalSpeed;

				PlatformPiece platformPieceHit = null;
		        LevelContainer levelContainer = GameController.Instance.levelContainer;
		        Vector3 pos = this.transform.localPosition;
		        pos.y -= speed;
		        double platformCoordinate;
		        // The hit test gets both the current and the proposed position; on a hit it gives
		        // back the coordinate along the struck platform.
		        platformPieceHit = levelContainer.CheckObjectFallHit(this.transform.localPosition, pos, out platformCoordinate);
		        if (platformPieceHit != null) {
		            Platform hitPlatform = platformPieceHit.platform;

		            glassBroken = true;
		            verticalFall = false;
		            attachmentState = TTAttachmentState.Attached;
					attachedPlatform = hitPlatform.platformObject;
					this.platformCoordinate = platformCoordinate;

					Destroy(swiftSprite);
					swiftSprite = null;

					glowParticleEffect.SetActive(true);

					ShatterGlass();

					UpdatePostureFromAttachement(this.transform);
		        } else {
		        	this.transform.localPosition = pos;
		        }
		} else if (collidingPlayer != null) {
			HandlePossiblePushByPlayer(collidingPlayer);
		}

	   
	}

	void ShatterGlass() {
		verticalFall = false;
		
		glassBreakAnimator.enabled = true;
		UIController.shared.audioManager.PlayOneShotSFX(glassCheeseBreak, 1.0f);

	}

	public void ShatterGlassAnimationFinished() {
		
		odorSpriteRenderer.gameObject.SetActive(true);

		Cheese.PlayDefaultAnim(this.transform, odorSpriteRenderer, odorAnimator);
	}

	public bool CheeseEatenForCollision(Player player) {
		bool wasEaten = (glassBroken && !eaten);

		if (wasEaten) {
			eaten = true;
			if (gameObject != null) {
				Destroy(gameObject);
			}
		}
		
		return wasEaten;
	}

	public void PlayerCollisionStarted(Player player) {
		if (collidingPlayer == null) {
			collidingPlayer = player;
		}
	}

	public void PlayerCollisionEnded(Player player) {
		if (collidingPlayer == player) {
			collidingPlayer = null;
		}
	}

	void HandlePossiblePushByPlayer(Player player) {
		if (attachmentState != TTAttachmentState.Attached || glassBroken) {
			return;
		}

		if (player.attachedPlatform == this.attachedPlatform && attachedPlatform != null) {
			// If we are attached to the same platform as the player, check if the player is
			// ahead of us. If so, we might be pushed by them.
			Platform platform = this.attachedPlatform.platform;
			float playerPointDistance = platform.DirectionalDistance(player.platformCoordinate, platformCoordinate,
				player.clockwiseDirection ? 1.0f : -1.0f);

			// A push happens only when the directional distance lies between -0.1 and 0.6; for
			// example, 0.3 pushes, while 0.7 and -0.2 do not.
			if (playerPointDistance < maxPushDistance && playerPointDistance > -minPushDistance) {
				if (player.clockwiseDirection) {
					// The clamp aims for 0.6 ahead of the player, but moves the cheese no more
					// than 0.1 past its old coordinate. Example: player at 5.0 and cheese at 5.2
					// give clamp(5.6, 5.1, 5.3) = 5.3.
					platformCoordinate = Mathf.Clamp((float)player.platformCoordinate + maxPushDistance,
						(float)player.platformCoordinate + minPushDistance,
						(float)platformCoordinate + minPushDistance);
				} else {
					// Counter-clockwise, the cheese jumps straight to 0.6 below the player's
					// coordinate.
					platformCoordinate = player.platformCoordinate - maxPushDistance;
				}
				UpdatePostureFromAttachement(this.transform);

				if (attachedPiece.facingDirection != TTDirection.TTUp) {
					StartFallingSequence(player.clockwiseDirection);
				}
			}
		}
	}

	void StartFallingSequence(bool towardsRight) {
		// At this point, we are unattached from the platform and will fall. But first,
		// we should push to our player a bit.
		
		attachmentState = TTAttachmentState.Unattached;

		float dir = towardsRight ? 1f : -1f;
		Sequence sequence = DOTween.Sequence();
		// The sequence slides 0.6 sideways over 0.2 s, shakes three times for 0.45 s, starts the
		// fall, and after 0.05 s shows the swift sprite and plays the fall sound.
		sequence.Append(this.transform.DOLocalMoveX(this.transform.localPosition.x + maxPushDistance*dir, 0.2f));

		float rotVal = 5.0f*dir;
		Sequence shake = DOTween.Sequence();
		shake.Append(this.transform.DORotate(new Vector3(0.0f, 0.0f, rotVal), 0.075f));
		shake.Append(this.transform.DORotate(new Vector3(0.0f, 0.0f, -rotVal), 0.075f));
		shake.SetLoops(3);
		sequence.Append(shake);

		sequence.AppendCallback(() => {
			VerticalFallStarted();
		});
		sequence.AppendInterval(0.05f);
		sequence.AppendCallback(() => {
			swiftSprite.SetActive(true);
			swiftSprite.transform.parent = null;
			UIController.shared.audioManager.PlayOneShotSFX(glassCheeseFall, 1.0f);
		});
	}

	void VerticalFallStarted() {
		verticalSpeed = kFallSpeed;
		verticalFall = true;
		
	}
	

	public override void UpdatePostureFromAttachement(Transform t) {
		base.UpdatePostureFromAttachement(t);
		// Clears any rotation left by the shake once the cheese has landed.
		t.localEulerAngles = Vector3.zero;
	}


}
