using UnityEngine;

/// <summary>
/// Base for screens switched by WithinSceneTransition; tracks fade-in and exit state so input is
/// ignored mid-transition.
/// </summary>
public abstract class TransitionableLayer : MonoBehaviour
{
	protected bool isTransitioningIn = false;
	protected bool isExiting = false;

	/// <summary>
	/// True only when the layer is active, not exiting and not fading in.
	/// </summary>
	protected bool layerReady 
	{
		get {
			if (isExiting)
			{
				return false;
			}
			else if (!isActiveAndEnabled || !gameObject.activeInHierarchy)
			{
				return false;
			}
			else if (isTransitioningIn)
			{
				return false;
			}
			
			return true;
		}
	}

	public void _TransitionInWillBegin()
	{
		// isExiting is cleared so a layer left earlier can be entered again.
		isExiting = false;
		isTransitioningIn = true;
		TransitionInWillBegin();
	}
	
	// Called after the transition has completed.
	public void _TransitionInComplete()
	{
		isTransitioningIn = false;
		TransitionInComplete();
	}

	public virtual void _TransitionInMiddle() {

	}

	// Called after the transition has begun.
	public void _TransitionOutWillBegin()
	{
		isExiting = true;
	}

	// Called before the transition has begun.
	public abstract void TransitionInWillBegin();

	// Called after the transition has completed.
	public abstract void TransitionInComplete();
}
