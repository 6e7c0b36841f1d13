using UnityEngine.EventSystems;
using UnityEngine;

/// <summary>
/// Callback to call when an animation has been finished.
/// Invokes a UnityEvent eventually and deletes the animated game object.
/// Basically used in fade in, fade out and primary button pop ups.
/// </summary>
public class TTAnimatorCallback: MonoBehaviour
{
	public GameObject gameObjectToDestroy;
	public EventTrigger.TriggerEvent customCallback;

	/// <summary>
	/// Invokes the custom callback and deletes the configured game object, mainly used in animations not intended to remain in the scene.
	/// </summary>
	void AnimationFinished()
	{
		// This is called by name from an animation event. The callback runs before the Destroy,
		// and Unity defers the Destroy to the end of the frame.
		if(customCallback != null)
		{
			BaseEventData baseEventData = new BaseEventData(EventSystem.current);
			customCallback.Invoke(baseEventData);
		}

		if(gameObjectToDestroy != null)
		{
			Destroy(gameObjectToDestroy);
		}
	}
}
