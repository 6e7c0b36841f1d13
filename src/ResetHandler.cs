/*
 * Asks for confirmation, then wipes progress, broadcasts GameProgressReset and, if cloud sync was
 * on beforehand, schedules a cloud pop-up after the standard second-pop-up delay.
 */
using RenleDex;

public class ResetHandler
{
	public static void ResetButtonPressed()
	{
		UIController.shared.popUpManager.ShowConfirmationPopUp(SL.OPTIONS_RESET_GAME.Replace('\n',' '), SL.OPTIONS_RESET_GAME_DESC, delegate(bool response) {
			if (response)
			{
				ForceResetGame();
			}
		});
	}

	public static void ForceResetGame() {
		var dataCenter = UIController.shared.dataCenter;
		// Read before ResetData, so the decision reflects the settings as they were before the
		// wipe.
		var needShowPopUp = dataCenter.cloudEnabled && TTConfig.ICLOUD_ENABLED;
		dataCenter.ResetData();
		TTEventManager.GameProgressReset();
		if (needShowPopUp)
		{
			UIController.shared.popUpManager.Invoke("ShowCloudAfterResetPopUp", PopUpManager.delayForSecondPopUpFromFirstDismiss);
		}
	}
}
