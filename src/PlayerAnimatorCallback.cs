using UnityEngine.EventSystems;

/// <summary>
/// A TTAnimatorCallback inherited class.
/// Specialized for player as it has an animation with a mid point call when the player is actually moving from one place to another place (only white cheese has this so far).
/// </summary>
public class PlayerAnimatorCallback: TTAnimatorCallback
{
	/// <summary>
	/// Actually callback invoked when the player animation has finished and the object is ready to be deleted.
	/// </summary>
	public EventTrigger.TriggerEvent exitAnimationDisappearCallback;

	/// <summary>
	/// Event is fired by the player animation script.
	/// </summary>
	void ExitAnimationDisappear()
	{
		// This private method has no caller in code. The animation event reaches it by name, so
		// renaming it breaks the event.
		if(exitAnimationDisappearCallback != null)
		{
			BaseEventData baseEventData = new BaseEventData(EventSystem.current);
			exitAnimationDisappearCallback.Invoke(baseEventData);
		}
	}
}
