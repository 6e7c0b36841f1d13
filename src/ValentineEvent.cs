/*
 * Shows the Valentine set entry only while the event is active, with the set's cheese progress and
 * a label that follows language changes. Setup decides visibility and subscribes to
 * OnLanguageChanged, and OnDestroy unsubscribes. The button opens level selection for the
 * Valentine set.
 */
using System;
using I2.Loc;
using TMPro;
using RenleDex;
using UnityEngine;

public class ValentineEvent : MonoBehaviour
{
	#region Inspector Variables
	public TextMeshPro buttonLabel;
	public TextMeshPro cheeseLabel;
	public TTLayout valentineButton;
	#endregion

	#region Setup
	/// <summary>
	/// Setup()
	/// </summary>
	public void Setup()
	{
		// With special events turned off, the object hides and returns before any subscription, so
		// no language handler is attached.
		if(!TTConfig.SPECIAL_EVENTS_ENABLED){
			gameObject.SetActive(false);
			return;
		}
		// TOGGLE VALENTINE SET BASED ON DATE
		if(IsValentineEventActive())
		{
			gameObject.SetActive(true);

			UIController ui = UIController.shared;
			TTSet valentineSet = ui.setLevelData.GetValentineSet();
			CheeseInfo cInfo = ui.dataCenter.gameData.CheeseInfoForCasualPlusPuzzleMode(valentineSet);
			cheeseLabel.text = cInfo.obtainedCheeses + "/" + cInfo.totalCheeses;

			if(Device.HD_MODE)
			{
				valentineButton.gameObject.transform.localScale = new Vector3(Constants.iPadScaleMultiplier, Constants.iPadScaleMultiplier, 1);
				valentineButton.UpdateLayout();
			}
			//Update language when loading text
			OnLanguageChanged();
			// Remove-then-add leaves exactly one subscription even when Setup runs repeatedly.
			TTEventManager.OnLanguageChanged -= OnLanguageChanged;
			TTEventManager.OnLanguageChanged += OnLanguageChanged;
		} else {
			gameObject.SetActive(false);
		}
		// Also subscribes when the event is inactive, still once, so OnDestroy removes it.
		TTEventManager.OnLanguageChanged -= OnLanguageChanged;
		TTEventManager.OnLanguageChanged += OnLanguageChanged;
	}
	#endregion

	#region Lifecycle
	void OnDestroy()
	{
		TTEventManager.OnLanguageChanged -= OnLanguageChanged;
	}
	#endregion

	#region Handler
	/// <summary>
	/// ValentineButtonPressed Handler
	/// </summary>
	public void ValentineButtonPressed()
    {
        UIController ui = UIController.shared;
        RenleDex.TTSet set = ui.setLevelData.GetValentineSet();
		// Without a set, the press only logs an error and does not navigate.
		if(set != null)
		{
			ui.SwitchToSelectLevelFromMainMenuOrParty(set);
		}
		else
		{
			Debug.LogError("No Valentine set found!!");
		}
    }

    /// <summary>
    /// OnLanguageChanged Handler
    /// </summary>
    public void OnLanguageChanged()
    {
		// Exceptions are logged and swallowed so that a failure here does not propagate to the
		// code raising the language event.
		try{
        if (buttonLabel != null)
        {
            buttonLabel.TTConsiderLanguageFontChange();
            string lang = LocalizationManager.CurrentLanguageCode;
            // The codes "ja" and "jp" get a fixed literal instead of SL.VALENTINE.
            if (lang == "ja" || lang == "jp")
                buttonLabel.text = "Valentine";
            else buttonLabel.text = SL.VALENTINE;
        }
		}
		catch(Exception e){
			Debug.LogException(e);
		}
    }
    #endregion

    #region Helpers
    /// <summary>
    /// IsValentineEventActive()
    /// </summary>
    public static bool IsValentineEventActive()
    {
		// The config flag forces the event on. Otherwise it is active only strictly between the
		// two fixed UTC bounds, so the exact start and end instants count as inactive.
		if (TTConfig.VALENTINE_EVENT_ENABLED) {
			return true;
		}
        // UTC now against the UTC bounds, so the window is the same in every time zone.
        DateTime dateNow = DateTime.UtcNow;
        DateTime valentineStart = DateTime.SpecifyKind(new DateTime(2017, 10, 30, 17, 0, 0), DateTimeKind.Utc);
		DateTime valentineEnd = DateTime.SpecifyKind (new DateTime (2019, 11, 15, 17, 0, 0), DateTimeKind.Utc);
        return valentineStart < dateNow && dateNow < valentineEnd;
    }
	#endregion
}
