using UnityEngine;
using HedgehogTeam.EasyTouch;

public class MultiCameraUI : MonoBehaviour {

	public Camera cam2;
	public Camera cam3;


	// Add an other camera to detec event. Alternatively (optimize solution), add a EasyTouchTriggerReceiver on your camera and remove this one. 
	public void	AddCamera2(bool value)
	{
		AddCamera(cam2, value);
	}
	
	public void	AddCamera3(bool value)
	{
		AddCamera(cam3, value);
	}

	/// <summary>
	/// True adds the camera to EasyTouch picking, false removes it. The toggles pass cam2 or cam3
	/// as assigned in the inspector.
	/// </summary>
	public void	AddCamera(Camera cam ,bool value)
	{
		if (value == true) {
			EasyTouch.AddCamera(cam);
		} else {
			EasyTouch.RemoveCamera(cam);
		}
	}
}
