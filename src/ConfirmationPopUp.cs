/*
 * Shows a title and message with OK and Cancel buttons, and reports the choice as true or false
 * through the response action. Each way of closing it (OK, Cancel, or the Android back button)
 * dismisses the pop-up first and then calls the action.
 */
using UnityEngine;
using TMPro;

using RenleDex;

///////////////////////////////////////////////////////////////////////////
public class ConfirmationPopUp : TTPopUp {
	
	// response action is called with the user's choice
	private System.Action<bool> responseAction;
	
	public TextMeshPro titleLabel;
	public TextMeshPro textLabel;
	
	public TextMeshPro okButtonLabel;
	public TextMeshPro cancelButtonLabel;

	///////////////////////////////////////////////////////////////////////////
	public void Init(string title, string text, System.Action<bool> aResponseAction, System.Action<int> endCallback) {
		
		// The base pop-up gets no completion callback, so the choice is reported only through
		// responseAction.
		base.Init(null);
		responseAction = aResponseAction;
		
		titleLabel.text = title;
		textLabel.text = text;
		
		// The button labels are optional, and only the ones that are assigned get localized text.
		if (okButtonLabel != null) {
			okButtonLabel.text = SL.COMMON_OK;
		}
		if (cancelButtonLabel != null) {
			cancelButtonLabel.text = SL.COMMON_CANCEL;
		}
	}
	
	///////////////////////////////////////////////////////////////////////////
	public override void AndroidBackButtonPressed () {
		// The back button counts as Cancel, so the response action gets false.
		CancelButtonPressed();
	}
	
	///////////////////////////////////////////////////////////////////////////
	public void CancelButtonPressed() {
		Dismiss();
		CallResponseAction(false);
	}
	
	///////////////////////////////////////////////////////////////////////////
	public void OKButtonPressed() {
		Dismiss();
		CallResponseAction(true);
	}
	
	///////////////////////////////////////////////////////////////////////////
	private void CallResponseAction(bool response) {
		// A null action is allowed, and the choice is then dropped.
		if (responseAction != null) {
			responseAction(response);
		}
	}
}
