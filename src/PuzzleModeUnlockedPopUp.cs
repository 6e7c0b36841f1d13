using System;
using UnityEngine;
using TMPro;
using RenleDex;

/// <summary>
/// Handles the puzzle mode unlocked pop up appearance and behaviour, runs only when the pop up is invoked.
/// </summary>
public class PuzzleModeUnlockedPopUp: TTPopUp
{
	public TextMeshPro titleLabel;
	public TextMeshPro textLabel;
	public TextMeshPro okButtonLabel;

	/// <summary>
	/// Runs the parent class Init and sets the texts.
	/// </summary>
	public override void Init(Action<int> endCallback)
	{
		base.Init(endCallback);

		titleLabel.text = SL.PUZZLE_MODE;
		textLabel.text = Utils.HighlightInYellow(SL.LEVELS_PUZZLE_UNLOCKED, SL.PUZZLE_MODE);

		// The OK label is optional on this prefab.
		if(okButtonLabel != null)
		{
			okButtonLabel.text = SL.COMMON_OK;
		}

		// A scale that fails to parse, is zero or negative, or is exactly 1 leaves the label's
		// prefab scale alone. z always stays 1.
		float scale = 1f;
		if(float.TryParse(SL.LEVELS_PUZZLE_UNLOCKED_SCALE, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out scale) && scale > 0f && scale != 1f)
		{
			textLabel.transform.localScale = new Vector3(scale, scale, 1f);
		}
	}

	/// <summary>
	/// OK button has been pressed, pop up should be dismissed.
	/// </summary>
	public void OKButtonPressed()
	{
		Dismiss();
	}
}
