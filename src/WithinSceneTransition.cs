/*
 * Fades a black sprite to swap two layers within a scene. Transition freezes game time and
 * notifies both layers, and the fade then runs on unscaled time for halfTime (0.125 s) up to full
 * black. SwitchLayers swaps which layer is active and reverses the fade; when the alpha returns to
 * zero, FinishTransition restores the time scale and notifies the incoming layer. A new call
 * overwrites the current layer pair.
 */
using UnityEngine;


public class WithinSceneTransition : MonoBehaviour
{
	public SpriteRenderer blackLayer; 
	private Color       currentColor;
	
	private float       transitionTime; 
	private float       halfTime        = 0.125f;
	private float       transitionDirection    = 1f;

	private float       returnTimeScale = 1f;

	private TransitionableLayer     fromLayer;
	private TransitionableLayer     toLayer;

	public void Transition(TransitionableLayer aFromLayer, TransitionableLayer aToLayer)
	{
		returnTimeScale = Time.timeScale;
		// Game time is frozen for the whole fade, which is why Update uses unscaled time.
		Time.timeScale  = 0;

		fromLayer = aFromLayer;
		toLayer   = aToLayer;

		transitionTime    = 0f;
		transitionDirection = 1f;
	
		blackLayer.gameObject.SetActive(true);
		
		toLayer._TransitionInWillBegin();
		fromLayer._TransitionOutWillBegin();
		
		UpdateWithDelta(0.0f);
	}
	
	private void Update()
	{
		if (fromLayer != null && toLayer != null)
		{
			UpdateWithDelta(Time.unscaledDeltaTime);
		}
	}

	private void UpdateWithDelta(float delta)
	{
		// One long frame counts as 0.33 s at most, which is more than halfTime, so a hitch
		// completes the current half at once.
		if (delta > 0.33f) {
			delta = 0.33f;
		}

		transitionTime   += delta * transitionDirection;
		
		transitionTime     = Mathf.Clamp(transitionTime, 0f, halfTime);
		// For example, 0.0625 s gives an alpha of 0.5. The color's RGB is never set, so it stays
		// black.
		currentColor.a     = transitionTime / halfTime;
		
		blackLayer.color  = currentColor;

		if (transitionTime >= halfTime && transitionDirection > 0)
		{
			// Direction 0 stops this branch from running again; SwitchLayers then sets it to -1 so
			// fading out starts next frame.
			transitionDirection = 0;
			SwitchLayers();
		}

		if (transitionTime <= 0 && transitionDirection < 0)
		{
			FinishTransition();
		}
	}
	
	private void FinishTransition()
	{
		Time.timeScale = returnTimeScale;

		blackLayer.gameObject.SetActive(false);
		
		toLayer._TransitionInComplete();

		fromLayer = null;
		toLayer   = null;
	}
	
	private void SwitchLayers()
	{
		fromLayer.gameObject.SetActive(false);
		toLayer.gameObject.SetActive(true);
		transitionDirection = -1;
		
		toLayer._TransitionInMiddle();
	}
}
