/*
 * Controls the level exit door's sprite, anchoring, opening effects and guide arrow. Prepare may
 * swap in themed sprites from GameResources for four seasonal sets, and for the Valentine set it
 * also turns on blinking. Open shows the open sprite and fades the arrow. Its sound, animator and
 * blink schedule run only on the first call, which isOpen guards. Blink re-schedules itself until
 * PlayerWillStartExit cancels it. ShowExitArrow creates a looping arrow near the door, and arrowSr
 * keeps only the most recently created one.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.Timers;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using RenleDex;
using Opencoding.CommandHandlerSystem;

public class ExitDoor : TTAttachableObject
{
	public Sprite openSprite;
	public Sprite closedSprite;
	public Sprite arrowSprite;
	public SpriteRenderer doorSpriteRenderer;

	SpriteRenderer arrowSr;

	bool isOpen = false;

	public Animator doorOpenAnimator;
	public Animator blinkAnimator;
	public SpriteRenderer ladyMouseRenderer;

	public bool isValentineTheme;
	float timeToTriggerBlinkAfterDoorOpen = 3;

	bool doorAnchorFullBottom = false;

	public AudioClip openSoundClip;

    public override void Prepare()
    {
        base.Prepare();


		TTSet set = UIController.shared.activeSet;
		if (set!=null)
		{
			if (set.setID == TTSetID.TTSetIDValentine || set.setID == TTSetID.TTSetIDHalloween ||
				set.setID == TTSetID.TTSetIDChristmas || set.setID == TTSetID.TTSetIdSummer)
			{
				GameResources gr = GameObject.FindObjectOfType<GameResources>();
				if (gr != null)
				{
					openSprite = gr.halloweenDoorOpen;
					closedSprite = gr.halloweenDoorClosed;
					if(set.setID == TTSetID.TTSetIDValentine)
					{
						isValentineTheme = true;
						doorAnchorFullBottom = true;
					}
					doorAnchorFullBottom = true;
					// Close here applies the themed closed sprite and the bottom anchor straight
					// away.
					Close();
				}
			}
		}

    }

	/// <summary>
	/// Moves the sprite child so that the given fractional point of the sprite sits on the parent's
	/// origin. For a sprite 2 units tall, anchor y 0 gives y = 1, which puts the bottom edge on the
	/// origin.
	/// </summary>
	void SetAnchorPoint(Vector2 anchor)
	{
		Vector3 pos = doorSpriteRenderer.transform.localPosition;
		pos.x = (0.5f - anchor.x) * doorSpriteRenderer.sprite.bounds.size.x;
		pos.y = (0.5f - anchor.y) * doorSpriteRenderer.sprite.bounds.size.y;
		doorSpriteRenderer.transform.localPosition = pos;
	}

	public void Open()
	{
		doorSpriteRenderer.sprite = openSprite;

		if (doorAnchorFullBottom)
		{
			SetAnchorPoint(new Vector2(0.5f, 0));
		}
		else 
		{
			// 0.22/1.5 ≈ 0.147, which anchors slightly above the sprite's bottom edge for the
			// open-door art.
			SetAnchorPoint(new Vector2(0.5f, 0.22f / 1.5f));	
		}

		if (arrowSr != null)
		{
			arrowSr.DOFade(0, 0.25f).SetEase(Ease.Linear);
		}

		if (!isOpen)
		{
			if (doorOpenAnimator != null)
			{
				doorOpenAnimator.enabled = true;
			}

			if (isValentineTheme)
			{
				// Blink calls itself again every 3 s, so a single Invoke here starts a repeating
				// chain.
				Invoke("Blink", timeToTriggerBlinkAfterDoorOpen);
			}

			if (openSoundClip != null)
			{
				UIController.shared.audioManager.PlayOneShotSFX(openSoundClip, 1);
			}
		}

		isOpen = true;
	}

	void Blink()
	{
		if (isValentineTheme && blinkAnimator != null)
		{
			blinkAnimator.SetTrigger("Blink");
			Invoke("Blink", timeToTriggerBlinkAfterDoorOpen);
		}	
	}

	public void PlayerWillStartExit()
	{
		if (isValentineTheme)
		{
			CancelInvoke("Blink");
			if (ladyMouseRenderer != null)
			{
				ladyMouseRenderer.enabled = false;
			}
		}
	}

	public void Close()
	{
		doorSpriteRenderer.sprite = closedSprite;
		SetAnchorPoint(new Vector2(0.5f, 0));
	}

	public void ShowExitArrow(bool clockwiseDirection = false)
	{
		// Each call creates a new arrow object. Only the latest one is kept in arrowSr and faded
		// out by Open.
		GameObject arrowObject = Utils.GameObjectWithSprite(arrowSprite, transform);

		arrowObject.transform.localEulerAngles = new Vector3(0, 0, 140);
		arrowObject.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
		arrowSr = arrowObject.GetComponent<SpriteRenderer>();
		arrowSr.DOFade(1, 0.25f).SetEase(Ease.Linear);

		// rightX lies 0.2 units further along negative x than leftX. The arrow starts at leftX,
		// slides to rightX in 0.6 s and returns in 0.4 s, repeating forever.
		float rightX = -0.56f - doorSpriteRenderer.bounds.size.x * 0.5f;
		float leftX = -0.36f - doorSpriteRenderer.bounds.size.x * 0.5f;

		arrowObject.transform.localPosition = new Vector3(leftX, doorSpriteRenderer.bounds.size.y * 0.5f, -0f);

		Sequence arrowAnimSeq = DOTween.Sequence();
		arrowAnimSeq.Append(arrowObject.transform.DOLocalMoveX(rightX, 0.6f).SetEase(Ease.Linear));
		arrowAnimSeq.Append(arrowObject.transform.DOLocalMoveX(leftX, 0.4f).SetEase(Ease.Linear));
		arrowAnimSeq.SetLoops (-1);
		arrowAnimSeq.Play ();
	}
}
