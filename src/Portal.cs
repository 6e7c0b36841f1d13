/*
 * Runs a coloured portal that can be linked to a partner and that squash-stretches when the player
 * comes near, enters or leaves. SetConfig builds a TTPortalConfig, which GetPortalConfig casts
 * back, and Prepare uses its colour to pick an animation.
 * FinalizeLoadingWithLevelObjectsDictionary links portalPartner by id once all level objects
 * exist. Every bounce first stops the tween held in bounceSeq, so only one scale animation drives
 * bounceObject at a time.
 */
using System;
using System.Collections;
using System.Runtime.Serialization.Formatters.Binary;
using System.Timers;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using RenleDex;
using Opencoding.CommandHandlerSystem;

public class Portal : TTAttachableObject
{
	public enum PortalType
	{
		Red,
		Green,
		Yellow
	}
	
	public TTAnimation redAnimation;
  	public TTAnimation greenAnimation;
	public TTAnimation yellowAnimation;

	public TTAnimator ttAnimator;

	public AudioClip portalEnterSound;

	public GameObject bounceObject;
	Tween bounceSeq;

	public Portal portalPartner;

	public void Bounce()
	{
		StopBounce();

		Sequence bounceSequence = DOTween.Sequence();
		// Over three passes the x amplitude is 0.2, 0.13, 0.06 and the y amplitude 0.15, 0.10,
		// 0.05. Each pass is a 0.2 s stretch and then a 0.2 s squash, so the sequence ends
		// squashed at (1.06, 0.95).
		for (int i = 0; i < 3; i++)
		{
			float xScale = 0.2f - 0.07f * i;
			float yScale = 0.15f - 0.05f * i;

			// If the portal is already stretched, for example at 1.15 from BounceForPlayerNear
			// (above 1.075), it snaps to the stretch and the sequence starts with the squash.
			if (i == 0 && bounceObject.transform.localScale.y > 1+yScale/2f)
			{
				bounceObject.transform.localScale = new Vector3(1 - xScale, 1 + yScale, 1);
			}
			else
			{
				Tweener stretchTween = bounceObject.transform.DOScale(new Vector3(1 - xScale, 1 + yScale, 1), 0.2f).SetEase(CustomEase.CCEaseOut);
				stretchTween.easePeriod = 1f;
				bounceSequence.Append(stretchTween);
			}
			Tweener squashTween = bounceObject.transform.DOScale(new Vector3(1 + xScale, 1 - yScale, 1), 0.2f).SetEase(CustomEase.CCEaseIn);
			squashTween.easePeriod = 1f;
			bounceSequence.Append(squashTween);
		}

		bounceSeq = bounceSequence;
	}

	public void BounceForPlayerEnter(TTAttachableObject player)
	{
		if (player.type == TTObjectType.Player)
		{
			Bounce();
			UIController.shared.audioManager.PlayOneShotSFX(portalEnterSound, 1);
		}
	}

	public void BounceForPlayerExit(TTAttachableObject player)
	{
		if (player.type == TTObjectType.Player)
		{
			Bounce();
		}
	}

	public void BounceForPlayerNear(TTAttachableObject player)
	{
		if (player.type == TTObjectType.Player)
		{
			StopBounce();
			float xScale = 0.2f;
			float yScale = 0.15f;
			bounceSeq = bounceObject.transform.DOScale(new Vector3(1 - xScale, 1 + yScale, 1), 0.2f).SetEase(Ease.Linear);
		}
	}

	public void PlayerNoLongerNear(TTAttachableObject player)
	{
		if (player.type == TTObjectType.Player)
		{
			StopBounce();
			bounceSeq = bounceObject.transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.Linear);
		}
	}

	private void StopBounce()
	{
		if (bounceSeq != null)
		{
			// Killing without completing leaves the scale wherever the tween was stopped, and the
			// next tween starts from there.
			bounceSeq.Kill(false);
			bounceSeq = null;
		}
	}
	protected override void SetObjectProperties()
	{
		base.SetObjectProperties();
		movementModifier = true;
	}

	public TTPortalConfig GetPortalConfig()
	{
		return (TTPortalConfig)config;
	}

	protected override void SetConfig(IDictionary objectDictionary)
	{
		config = new TTPortalConfig().Init( objectDictionary );
	}

    public override void Prepare()
    {
		// This is set before base.Prepare so the override is in place while the base setup runs.
		overrideZ = 1;
		base.Prepare();

		// Set up portal properties
		AdjustAppearanceForPortalType(GetPortalConfig().portalType);
    }

	public override TTObject FinalizeLoadingWithLevelObjectsDictionary( IDictionary levelObjectsDictionary )
	{
		base.FinalizeLoadingWithLevelObjectsDictionary(levelObjectsDictionary);

		// Find partner if there is one
		string partnerId = GetPortalConfig().partnerPortalId;
		// The partner is linked only if the id exists and names a Portal. Each portal sets its own
		// link, so the pairing comes from both configs naming each other.
		if( partnerId != null && levelObjectsDictionary.Contains(partnerId) )
		{
			TTAttachableObject attachableObject = (TTAttachableObject)levelObjectsDictionary[partnerId];
			if (attachableObject.type == TTObjectType.Portal)
			{
				portalPartner = (Portal)attachableObject;
			}
		}

		return this;
	}

	void AdjustAppearanceForPortalType(PortalType portalType)
	{
		switch (portalType)
		{
			case PortalType.Red:
				ttAnimator.PlayAnimation(redAnimation);
				break;
			case PortalType.Green:
				ttAnimator.PlayAnimation(greenAnimation);
				break;
			case PortalType.Yellow:
				ttAnimator.PlayAnimation(yellowAnimation);
				break;
		}
	}
}
