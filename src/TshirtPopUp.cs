/*
 * Sets result to 1 before dismissing, then opens the shirt link.
 */
using System;
using UnityEngine;

public class TshirtPopUp: TTPopUp
{
	Action<bool> responseAction;

	public void OKButtonPressed()
	{
		result = 1;
		Dismiss();
		
		UIController.shared.linkManager.OpenTshirtLink();
	}
}
