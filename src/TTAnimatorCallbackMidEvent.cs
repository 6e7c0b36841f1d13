using UnityEngine.EventSystems;

/// <summary>
/// A derived class that has a mid event and prepared to used in the Restart::RestartResetsAnimation.
/// </summary>
public class TTAnimatorCallbackMidEvent: TTAnimatorCallback
{
	/// <summary>
	/// In the restart asset the blinking of the restart sprite should happen in the middle of the animation which is called by the animation script.
	/// </summary>
	public EventTrigger.TriggerEvent midEventCallback;
	/// <summary>
	/// An animation event fires this by name partway through. Each firing invokes midEventCallback
	/// once.
	/// </summary>
	public void MidEvent()
	{
		if(midEventCallback != null)
		{
			BaseEventData baseEventData = new BaseEventData(EventSystem.current);
			midEventCallback.Invoke(baseEventData);
		}
	}
}
