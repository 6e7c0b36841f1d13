using UnityEngine;
using HedgehogTeam.EasyTouch;

/// <summary>
/// A tap on an object named exactly "Cube" turns it red and restores the one selected before it.
/// </summary>
public class CubeSelect : MonoBehaviour {

	private GameObject cube;

	void OnEnable() {
		EasyTouch.On_SimpleTap += On_SimpleTap;
	}

	void OnDisable() {
		EasyTouch.On_SimpleTap -= On_SimpleTap;
	}
	
	void OnDestroy()
	{
		EasyTouch.On_SimpleTap -= On_SimpleTap;
	}

	void Start()
	{
		cube = null;
	}

	// Simple tap on object
	void On_SimpleTap( Gesture gesture){

		// verify if you are on the object
		if (gesture.pickedObject != null && gesture.pickedObject.name =="Cube" ) {
			
			// The previous cube is restored before the reference is replaced; taps on anything
			// else leave the selection unchanged.
			ResteColor();
			
			cube =  gesture.pickedObject;			
			cube.GetComponent<Renderer>().material.color = Color.red;
		}
	}

	private void ResteColor()
	{
		if (cube != null) {
			// RGB 60, 143, 201 scaled into Unity's 0 to 1 color range.
			cube.GetComponent<Renderer>().material.color  = new Color(60f/255f, 143f/255f,201f/255f); // little hack to not size color button
		}
	}

}
