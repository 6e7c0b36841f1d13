/*
 * Sets up the finale screen. It picks a background and a message from the active set and the
 * player's three-cheese completion, scales the background to cover the screen, and fills the
 * localized labels. Seasonal event sets get their own layout, background and completion check,
 * while other sets use overall game completion. The scene-transition end event is subscribed to
 * only when a transition is still pending.
 */
using UnityEngine;
using TMPro;
using RenleDex;

public class FinaleLayer : MonoBehaviour
{
	public SpriteRenderer			background;
	public Sprite					regularBackground;
	public Sprite					halloweenBackground;
	public Sprite					christmasBackground;
	public Sprite					valentineBackground;
	public Sprite					summerBackground;
	public TextMeshPro				lineOne;
	public TextMeshPro				lineTwo;
	public GameObject				okButton;
	public TextMeshPro				locCongratulations;
	public TextMeshPro				locOK;
	public TextMeshPro				locNewLevelsComingSoon;

	/// <summary>
	/// When non-null, this replaces the finished-all text in line one of every finale variant.
	/// </summary>
	private	string	overrideAllLevelsText	=	null;

	// Use this for initialization
	void Start ()
	{
		TTGameData gd = UIController.shared.dataCenter.gameData;

		GameCompletionStatus cs	=	gd.GameCompletionStatus();

		TTSet currentSet	=	UIController.shared.activeSet;
		// The four seasonal sets share one layout. Each branch below assigns eventSet, so it is
		// set for all four of them.
		if (currentSet != null	&&		(currentSet.setID == TTSetID.TTSetIDHalloween
										 || currentSet.setID == TTSetID.TTSetIDChristmas
										 || currentSet.setID == TTSetID.TTSetIDValentine
										 || currentSet.setID	==	TTSetID.TTSetIdSummer))
		{
			locCongratulations.rectTransform.localPosition = new Vector3(0,1.87f,0);
			locCongratulations.color	=	Constants.TTYellow;

			lineOne.rectTransform.localPosition = new Vector3(0,	0.8f,	0);
			lineTwo.rectTransform.localPosition	=	new Vector3(0,	0.34f,0);

			okButton.transform.localPosition = new Vector3(0,			-0.87f,		-0.01f);

			locNewLevelsComingSoon.gameObject.SetActive(false);

			UIController	uiController	=	UIController.shared;

			TTSet	eventSet		=	null;

			if (currentSet.setID == TTSetID.TTSetIDHalloween) {
				eventSet		=	uiController.setLevelData.GetHalloweenSet ();
				background.sprite	=	halloweenBackground;
			} else if (currentSet.setID == TTSetID.TTSetIDChristmas) {
				eventSet		=	uiController.setLevelData.GetChristmasSet ();
				background.sprite	=	christmasBackground;
			} else if (currentSet.setID == TTSetID.TTSetIDValentine) {
				eventSet		=	uiController.setLevelData.GetValentineSet ();
				background.sprite	=	valentineBackground;
			} else if (currentSet.setID == TTSetID.TTSetIdSummer) {
				eventSet		=	uiController.setLevelData.GetSummerSet ();
				background.sprite	=	summerBackground;
			}

			// Casual and puzzle completion are checked for the event set itself, while the puzzle
			// branch below also consults overall game completion.
			SetCompletionStatus rmSC	=	gd.CompletionStatusForSet (eventSet, GameMode.Casual);
			bool rmThrees	=	rmSC.isFinishedWithThreeCheeses;

			SetCompletionStatus pzSC	=	gd.CompletionStatusForSet (eventSet, GameMode.Puzzle);
			bool pzThrees	=	pzSC.isFinishedWithThreeCheeses;

			// A missing three-cheese casual finish is shown first. Otherwise, an incomplete puzzle
			// result on the event set, or either whole-game mode lacking three cheeses, suggests
			// puzzle mode. Only when all of these are done does the screen say to wait for new
			// levels.
			if (!rmThrees) {
				SetupGetCheeseFinale ();
			} else if (!pzThrees || !cs.didFinishRegularModeWithThreeCheeses || !cs.didFinishPuzzleModeWithThreeCheeses) {
				SetupTryPuzzleModeFinale ();
			} else {
				SetupWaitForNewLevelsFinale ();
			}
		}
		else
		{
			background.sprite	=	regularBackground;

			if(cs.didFinishRegularModeWithThreeCheeses == false)
			{
				SetupGetCheeseFinale();
			}
			else if(cs.didFinishPuzzleModeWithThreeCheeses == false)
			{
				SetupTryPuzzleModeFinale();
			}
			else
			{
				SetupWaitForNewLevelsFinale();
			}
		}

		Vector2 fCntBgSize		=	background.bounds.size;
		// Taking the larger ratio covers the screen in both directions. For example, an 8 by 12
		// background on a 10 by 16 screen uses max(1.25, 1.33) = 1.33, so the width overflows.
		float	fScaleFactor	=	Mathf.Max(Device.orthoScreenWidth/fCntBgSize.x, Device.orthoScreenHeight/fCntBgSize.y);
		background.transform.localScale	=	new Vector3(fScaleFactor,fScaleFactor,1);

		locNewLevelsComingSoon.text	=	SL.LEVELS_NEW_LEVELS	+	" "	+	SL.LEVELS_COMING_SOON;
		locCongratulations.text	=	SL.LEVELS_CONGRATULATIONS;
		locOK.text	=	SL.COMMON_OK;

		// With no transition running, the handler is called at once. Otherwise it is attached and
		// detaches itself when called, so it runs only once.
		if(UIController.shared.numSceneTransitions <= 0)
		{
			OnSceneTransitionEnded();
		}
		else
		{
			TTEventManager.OnSceneTransitionEnded	+=	OnSceneTransitionEnded;
		}
	}



	private void	OnDestroy()
	{
		TTEventManager.OnSceneTransitionEnded	-=	OnSceneTransitionEnded;
	}



	private	void	OKButtonPressed()
	{
		TTSet set	=	UIController.shared.activeSet;
		// Special event sets go back to level selection; everything else, including a null active
		// set, goes to set selection.
		if (set != null && set.setType == TTSetType.SpecialEventSet)
		{
			UIController.shared.OpenLevelSelectSceneFromSpecialFinaleScene();
		}
		else
		{
			UIController.shared.BackToSetSelectScene(false);
		}
	}


	private void OnSceneTransitionEnded()
	{
		TTEventManager.OnSceneTransitionEnded	-=	OnSceneTransitionEnded;
	}


	private void	SetupGetCheeseFinale()
	{
		lineOne.text	=	GetAllLevelsText();
		// Line two passes Utils.HighlightInYellow the substring to mark: the digit 3 here and the
		// puzzle mode name in the next variant.
		lineTwo.text	=	Utils.HighlightInYellow(SL.LEVELS_TRY_THREE, "3");
	}



	private void	SetupTryPuzzleModeFinale()
	{
		lineOne.text	=	GetAllLevelsText();
		lineTwo.text	=	Utils.HighlightInYellow(SL.LEVELS_TRY_PUZZLE, SL.PUZZLE_MODE);
	}



	private void	SetupWaitForNewLevelsFinale()
	{
		lineOne.text	=	GetAllLevelsText();
		lineTwo.text	=	SL.LEVELS_STAY_TUNED;
	}



	private string	GetAllLevelsText()
	{
		if (overrideAllLevelsText != null)
		{
			return overrideAllLevelsText;
		}

		return	SL.LEVELS_FINISHED_ALL;
	}
}
