/*
 * Fills a seasonal set badge in Awake. It picks the title text and set from setID, then shows the
 * set's obtained and total cheese counts.
 */
using System;
using I2.Loc;
using TMPro;
using RenleDex;
using UnityEngine;

public class SpecialPackBadge : MonoBehaviour
{
	#region Inspector Variables
	public TextMeshPro titleLabel;
	public TextMeshPro cheeseLabel;

	public TTSetID setID;

	#endregion

	#region Setup
	/// <summary>
	/// Awake()
	/// </summary>
	public void Awake()
	{
        UIController ui = UIController.shared;
        RenleDex.TTSet set = null;
        // Only these four IDs are handled. Any other ID leaves the title unchanged, and the cheese
        // label stays untouched because set stays null.
        if (setID == TTSetID.TTSetIDChristmas)
        {
            string lang = LocalizationManager.CurrentLanguageCode;
            // The codes "ja" and "jp" get a fixed literal, and other languages get the localized
            // string in upper case. Halloween is the exception: it is neither upper-cased nor
            // language-checked.
            if (lang == "ja" || lang == "jp")
                titleLabel.text = "NEW YEAR";
            else titleLabel.text = TTLoc.ToUpper(SL.NEW_YEAR);
            set = ui.setLevelData.GetChristmasSet();
        }
        else if (setID == TTSetID.TTSetIDHalloween)
        {
            titleLabel.text = SL.HALLOWEEN;
            set = ui.setLevelData.GetHalloweenSet();
        }
        else if (setID == TTSetID.TTSetIDValentine)
        {
            string lang = LocalizationManager.CurrentLanguageCode;
            if (lang == "ja" || lang == "jp")
                titleLabel.text = "VALENTINE";
            else titleLabel.text = TTLoc.ToUpper(SL.VALENTINE);
            set = ui.setLevelData.GetValentineSet();
        }
        else if (setID == TTSetID.TTSetIdSummer)
        {
            string lang = LocalizationManager.CurrentLanguageCode;
            if (lang == "ja" || lang == "jp")
                titleLabel.text = "SUMMER";
            else titleLabel.text = TTLoc.ToUpper(SL.SUMMER);
            set = ui.setLevelData.GetSummerSet();
        }

        if (set != null)
        {
            CheeseInfo cInfo = UIController.shared.dataCenter.gameData.CheeseInfoForCasualPlusPuzzleMode(set);
            // Obtained 12 of 40 shows as 12/40, with only the slash wrapped in the orange color
            // tag.
            cheeseLabel.text = cInfo.obtainedCheeses + Utils.WrapInTTOrangeColorTag("/") + cInfo.totalCheeses;
        }
	}
	#endregion
}
