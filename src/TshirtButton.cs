/*
 * Opens the T-shirt pop-up and reports completion to the controller only when the pop-up result is
 * positive.
 */
using UnityEngine;

public class TshirtButton : SpecialButton
{

	public void TshirtButtonPressed()
	{
		UIController.shared.popUpManager.ShowTshirtPopUp (OnPopUpResult);
		controller.ButtonClicked(this);

	}

	void OnPopUpResult(int result)
	{
		// A result of zero or less leaves the button's function uncompleted.
		if (result>0){
		
			if(controller != null)
			{
				controller.ButtonFunctionCompleted(this);
			}
		}
		
	}
}
