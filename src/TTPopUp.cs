/*
 * Base pop-up that grows a background in on Init, shrinks it on Dismiss, then reports an integer
 * result and destroys itself. Init stores the callback. Dismiss first notifies the pop-up manager,
 * then the exit tween's completion calls the callback with result and destroys the object. Every
 * tween passes true to SetUpdate, so it ignores Time.timeScale and runs while the game is paused.
 */
using System;
using UnityEngine;
using RenleDex;
using DG.Tweening;

/// <summary>
/// This code implements the basic behaviour for all types of pop ups.
/// </summary>
public class TTPopUp: MonoBehaviour
{
	public GameObject mainBackground;
	public GameObject closeButton;
	public SpriteRenderer blackLayer;
	public GameObject blocker;
	public bool dismissOnBackButton;

	Action<int> resultAction;
	protected int result;

	/// <summary>
	/// Stores the completion callback and animates the pop up in.
	/// </summary>
	public virtual void Init(Action<int> onComplete)
	{
		float scaleAdjustment = 1f;

		if(Device.HD_MODE)
		{
			scaleAdjustment = Constants.iPadScaleMultiplier;
		}

		this.resultAction = onComplete;

		// Starting from zero lets the OutBack tween grow the background to 1 or to the HD
		// multiplier.
		mainBackground.transform.localScale = new Vector3(0f, 0f, 1f);

		mainBackground.transform.DOScale(scaleAdjustment, 0.5f).SetEase(Ease.OutBack).OnComplete(OnEnterComplete).SetDelay(0.1f).SetUpdate(UpdateType.Normal, true);
		blackLayer.DOFade(0.4f, 0.2f).SetUpdate(UpdateType.Normal, true);
	}

	protected virtual void CloseButtonPressed()
	{
		Dismiss();
	}

	public void Dismiss()
	{
		UIController.shared.popUpManager.WillDismiss(this);

		mainBackground.transform.DOScale(0, 0.5f).SetEase(Ease.InBack).OnComplete(OnExitComplete).SetUpdate(UpdateType.Normal, true);
		blackLayer.DOFade(0f, 0.2f).SetDelay(0.3f).SetUpdate(UpdateType.Normal, true);
	}

	void OnEnterComplete()
	{
	}

	/// <summary>
	/// result is read only here, after the exit tween ends, so subclasses must set it before then.
	/// </summary>
	void OnExitComplete()
	{
		if(resultAction != null)
		{
			resultAction(result);
		}

		Destroy(this.gameObject);
	}

	public virtual void AndroidBackButtonPressed()
	{
		if(dismissOnBackButton)
		{
			Dismiss();
		}
	}
}
