using System.Collections;
using UnityEngine;
using RenleDex;

/// <summary>
/// Base of every level object the factory creates, except platforms and stickers. It reads its
/// config, updates only while the game controller lets objects update, and relays the engine's
/// trigger contacts to the collision manager.
/// </summary>
public class TTGameObject : TTObject {
	public TTGameObjectConfig config;

	public bool fatal;
	public bool teleportable;
	public bool affectedByMovementModifiers;
	public bool movementModifier;
	public bool isCheese;

	protected GameController gameController;

	public virtual Vector3 worldPosition { get { return transform.position; } }

	public override TTObject Init(IDictionary objectDictionary, TTObjectType aType) {
		type = aType;
		SetConfig(objectDictionary);
		identifier = config.identifier;
		gameController = GameController.Instance;
		SetObjectProperties();
		return this;
	}

	protected virtual void SetConfig(IDictionary objectDictionary) {
		config = new TTGameObjectConfig().Init(objectDictionary);
	}

	protected virtual void SetObjectProperties() {
	}

	public override TTObject FinalizeLoadingWithLevelObjectsDictionary(IDictionary levelObjectsDictionary) {
		return this;
	}

	public override void Prepare() {
	}

	protected virtual void Update() {
		if (gameController != null && gameController.shouldUpdateGameObjects) {
			UpdateWithDelta(Time.deltaTime);
		}
	}

	protected virtual void UpdateWithDelta(float delta) {
	}

	public virtual bool IsEdible() {
		return false;
	}

	/// <summary>
	/// Takes the object out of the level's object list; callers destroy it afterwards.
	/// </summary>
	public virtual void WillRemove() {
		gameController.levelContainer.ttGameObjects.Remove(this);
	}

	public void SetVisible(bool visible) {
		foreach (Renderer r in gameObject.GetComponentsInChildren<Renderer>()) {
			r.enabled = visible;
		}
	}

	protected virtual void OnDestroy() {
		CleanUp();
	}

	protected virtual void CleanUp() {
	}

	#region contacts
	// The engine sends these for the colliders on this object and its children. Start is reported
	// on every frame of a contact (the game controller clears its list each frame), the end once.
	// The collision manager counts (A,B) and (B,A) as one pair, so both objects may report it.
	protected void OnTriggerEnter2D(Collider2D other) {
		ReportContact(other, true);
	}

	protected void OnTriggerStay2D(Collider2D other) {
		ReportContact(other, true);
	}

	protected void OnTriggerExit2D(Collider2D other) {
		ReportContact(other, false);
	}

	/// <summary>
	/// The message names only the other collider, so this object's own sub-tag is always 0; a
	/// flip-flop cheese, whose sub-tag depends on which of its colliders is touched, leaves the
	/// report to the object it touches.
	/// </summary>
	void ReportContact(Collider2D other, bool touching) {
		GameController controller = GameController.Instance;
		TTGameObject otherObject = other.GetComponentInParent<TTGameObject>();
		if (controller == null || otherObject == null || otherObject == this || this is FlipFlopCheese) {
			return;
		}

		int otherSubTag = SubTagForCollider(otherObject, other);
		if (touching) {
			controller.collisionManager.CollisionStarted(this, otherObject, 0, otherSubTag);
		} else {
			controller.collisionManager.CollisionEnded(this, otherObject, 0, otherSubTag);
		}
	}

	static int SubTagForCollider(TTGameObject owner, Collider2D collider) {
		FlipFlopCheese flipFlopCheese = owner as FlipFlopCheese;
		if (flipFlopCheese == null) {
			return 0;
		}
		return collider.gameObject == flipFlopCheese.cheeseCollider ? FlipFlopCheese.kFlipFlopCheeseTopTag : FlipFlopCheese.kFlipFlopCheeseBottomTag;
	}
	#endregion
}
