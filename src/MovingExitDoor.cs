/*
 * Shows a door carried on a moving attachable object. The door is anchored at its bottom on Start,
 * then swapped between its open sprite and exit sprite. Anchoring uses the renderer's world
 * bounds, so scale changes the offset.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.Timers;
using UnityEngine;
using RenleDex;
using DG.Tweening;

public class MovingExitDoor : TTMovingAttachableObject
{
	public Sprite openSprite;
	public Sprite exitMobileSprite;

	public SpriteRenderer doorSr;


	bool open;

	private void SetAnchorPoint(Vector2 anchor)
	{
		Vector3 pos = doorSr.transform.localPosition;
		pos.x = (0.5f - anchor.x) * doorSr.bounds.size.x;
		pos.y = (0.5f - anchor.y) * doorSr.bounds.size.y;
		doorSr.transform.localPosition = pos;
	}

	protected override void SetObjectProperties()
	{
		// base.SetObjectProperties is not called here, so these three flags are the whole setup.
		fatal = false;
		movementModifier = false;
		affectedByMovementModifiers = false;
	}

    void Start()
    {
		SetAnchorPoint(new Vector2(0.5f, 0));
    }

	public void Open()
	{
		doorSr.sprite = openSprite;
		SetAnchorPoint(new Vector2(0.5f, 0.22f / 1.5f));
		open = true;
	}

	public void Close()
	{
		doorSr.sprite = exitMobileSprite;
		SetAnchorPoint(new Vector2(0.5f, 0.22f / 1.5f));
		open = false;
	}
}
