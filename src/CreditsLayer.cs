/*
 * Shows a scrolling credits layer that scrolls itself upward until the content reaches a fixed
 * offset, then leaves scrolling to the player. TransitionFromOwner remembers which layer opened it
 * and transitions in. The Android back button transitions back to that remembered layer, but only
 * once the layer is ready and touch input is enabled.
 */
using UnityEngine;

//Script for the credits layer
public class CreditsLayer : TransitionableLayer
{
	/// <summary>
	/// Set by TransitionFromOwner; BackButtonPressed transitions to whatever layer is stored here.
	/// </summary>
	private TransitionableLayer ownerLayer;
	public UnityEngine.UI.ScrollRect scrollRect;
	public RectTransform contentTransform;

	/// <summary>
	/// Once Update clears this, nothing in this class sets it again, so auto-scroll runs only once.
	/// </summary>
	private bool autoScroll = true;

	#region mono
	void Start()
	{
		// Unsubscribed in OnDestroy, since the static event would otherwise keep calling a
		// destroyed layer.
		TTEventManager.OnAndroidBackButtonPressedWithNoPopUp += OnAndroidBackButtonPressedWithNoPopUp;
		scrollRect.velocity = new Vector2(0, 2); //This is in case the player just swipes it while the credits get shown (this is not the DOTween animation).
	}

	void OnDestroy()
	{
		TTEventManager.OnAndroidBackButtonPressedWithNoPopUp -= OnAndroidBackButtonPressedWithNoPopUp;	
	}

	void Update()
	{
		if (autoScroll)
		{
			// Resets the velocity to 20 whenever it falls below that, so drag or inertia decay
			// cannot stall the scroll.
			if (scrollRect.velocity.y < 20.0f)
				scrollRect.velocity = new Vector2(0, 20.0f);

			// Auto-scroll stops when the content's anchored y reaches 1500 / 2 - 20 = 730.
			if (contentTransform.anchoredPosition.y >= 1500.0f / 2.0f - 20.0f)
				autoScroll = false;
		}
	}
		 
	#endregion

    #region TransitionableLayer functions overwriting
	public override void TransitionInWillBegin()
	{
	}

	public override void TransitionInComplete()
	{
	}

	#endregion

	#region custom methods

	public void TransitionFromOwner(TransitionableLayer owner)
	{
		ownerLayer = owner;
		UIController.shared.layerTransitioner.Transition (ownerLayer, this);
	}

	void BackButtonPressed()
	{
		if (layerReady == false)
			return;
		UIController.shared.layerTransitioner.Transition (this, ownerLayer);		
	}
	#endregion

	#region event handlers
	void OnAndroidBackButtonPressedWithNoPopUp()
	{
		//First activation
		if (layerReady == false)
			return;

		// Back presses are ignored while EasyTouch input is disabled.
		if (HedgehogTeam.EasyTouch.EasyTouch.GetEnabled())
			BackButtonPressed();
	}
	#endregion
}
