/*
 * Shows a direction-switch marker, either a reusable sign or a single-use bubble, and reports
 * whether it should turn the player. Prepare sizes the mesh from its texture and picks the mode
 * from the attachable config. In reusable mode WillChangePlayerDirection always answers true and
 * plays a skew shake. A single-use switch answers true only until its bubble pops, and
 * PlayerCollideInSameDirection can pop it too. didPop is the shared state that makes the pop
 * happen at most once.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Timers;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using RenleDex;
using Opencoding.CommandHandlerSystem;

public class DirectionSwitch : TTAttachableObject
{
	public SpriteRenderer singleUseSpriteRenderer;
	public GameObject singleUseImage;
	public Animator bubblePopAnimator;
	bool singleUse = false;
	bool didPop = false;
	public AudioClip bubblePop;

  	public MeshRenderer meshRenderer;
	Tween shakeTweener;

	protected override void SetObjectProperties()
	{
		base.SetObjectProperties();
		movementModifier = true;
	}

    public override void Prepare()
    {
        base.Prepare();

		Texture tex = meshRenderer.material.mainTexture;
		// The mesh is sized to the texture's pixel size in world units, with a negative x scale so
		// the image is mirrored.
		meshRenderer.transform.localScale = new Vector3(-tex.width / Constants.PixelsPerUnit, tex.height / Constants.PixelsPerUnit, 1);
		// Lifting by half the height puts the mesh's bottom edge on the object's origin, and the
		// small negative z draws it in front.
		meshRenderer.transform.localPosition = new Vector3(0, meshRenderer.bounds.size.y * 0.5f, -0.01f);

		if (GetAttachableConfig().singleUse)
		{
			singleUseSpriteRenderer.gameObject.SetActive(true);
			meshRenderer.gameObject.SetActive(false);
			// The random 0–1.5 s delay keeps several bubbles in a level from pulsing in step.
			Invoke("PlaySingleUseAnimation", UnityEngine.Random.Range(0f, 1.5f));
			singleUse = true;
		}
		else
		{
			singleUseSpriteRenderer.gameObject.SetActive(false);
			meshRenderer.gameObject.SetActive(true);
			singleUse = false;
		}
    }

	void PopSingleUseBubble()
	{
		if (!didPop)
		{
			didPop = true;
			bubblePopAnimator.enabled = true;
			UIController.shared.audioManager.PlayOneShotSFX(bubblePop, 1);
		}
	}

	/// <summary>
	/// Popping only enables the animator, so the bubble image stays visible until this hides it.
	/// </summary>
	public void BubblePopAnimationEnded()
	{
		singleUseImage.SetActive(false);
	}

	public void PlayerCollideInSameDirection()
	{
		if (singleUse && !didPop)
		{
			PopSingleUseBubble();
		}
	}

	public bool WillChangePlayerDirection()
	{
		// This reduces to "not single-use, or not yet popped": a popped single-use switch is the
		// only case that returns false.
		if (!singleUse || (singleUse && !didPop))
		{
			if (singleUse)
			{
				PopSingleUseBubble();
			}
			else
			{
				Shake();
			}
			return true;
		}
		return false;
	}

	void PlaySingleUseAnimation()
	{
		Sequence pulseSequence = DOTween.Sequence();
		pulseSequence.Append(singleUseImage.transform.DOLocalMoveY(0.05f, 0.8f));
		pulseSequence.Append(singleUseImage.transform.DOLocalMoveY(0, 1.15f));
		// Each loop lasts 1.95 s and repeats forever. The second sequence squashes the sprite
		// while the first bobs the image.
		pulseSequence.SetLoops (-1);
		pulseSequence.Play ();

		pulseSequence = DOTween.Sequence();
		pulseSequence.Append(singleUseSpriteRenderer.transform.DOScale(new Vector3(1.05f, 0.9f, 1), 0.8f));
		pulseSequence.Append(singleUseSpriteRenderer.transform.DOScale(new Vector3(1, 1, 1), 1.15f));
		pulseSequence.SetLoops (-1);
		pulseSequence.Play ();
	}

	void Shake()
	{
		if (shakeTweener != null)
		{
			// Killing without completing lets a new hit restart the shake from the current skew.
			shakeTweener.Kill(false);
			shakeTweener = null;
		}

		Sequence shakeSequence = DOTween.Sequence();
		Sequence singleShakeSequence = DOTween.Sequence();
		// Four shakes with amplitude shrinking each pass: right skew 0.12, 0.09, 0.06, 0.03 and
		// left skew -0.1, -0.075, -0.05, -0.025, each 0.1 s, 0.8 s in all, then no skew.
		for (int i = 0; i < 4; i++)
		{
			singleShakeSequence.Append(DOTween.To(
				(float sk) => { Utils.SetSkewX(sk, meshRenderer.GetComponent<MeshFilter>().mesh); }, 
				0,
				0.12f-0.03f * i,
				0.1f
			));
			singleShakeSequence.Append(DOTween.To(
				(float sk) => { Utils.SetSkewX(sk, meshRenderer.GetComponent<MeshFilter>().mesh); }, 
				0,
				-0.1f+0.025f*i,
				0.1f
			));
		}
		singleShakeSequence.AppendCallback(() => { Utils.SetSkewX(0, meshRenderer.GetComponent<MeshFilter>().mesh); });
		singleShakeSequence.Play ();
		shakeTweener = singleShakeSequence;
	}
}
