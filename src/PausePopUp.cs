/*
 * Shows the pause menu: the current level and its best score, toggles for music and sound, and
 * buttons to resume, reload or leave for level select. Init reads the active level and game mode
 * from UIController and fills in the labels. Start then measures the rendered text so that each
 * caption and its value are centered together as one pair. The sound and music buttons flip the
 * stored setting and then redraw the toggle sprites from that setting.
 */
using UnityEngine;
using TMPro;

using RenleDex;

///////////////////////////////////////////////////////////////////////////
public class PausePopUp : TTPopUp {
	
	public SpriteRenderer musicButton;
	public SpriteRenderer soundButton;

	public Sprite musicOffSprite;
	public Sprite musicOnSprite;

	public Sprite soundOffSprite;
	public Sprite soundOnSprite;

	public SpriteRenderer levelBg;

	public TextMeshPro levelLabel;
	public TextMeshPro bestScoreLabel;

	public TextMeshPro locPaused;
	public TextMeshPro locLevel;
	public TextMeshPro locBestScore;

	private TTLevel level;
	private GameMode gameMode;

	///////////////////////////////////////////////////////////////////////////
	public override void Init(System.Action<int> onComplete) {
		
		base.Init (onComplete);
		
		// The level and game mode are read after the toggles are set and before InitLabels,
		// because InitLabels needs them.
		UpdateToggles();
		level = UIController.shared.activeLevel;
		gameMode = UIController.shared.activeGameMode;
		
		InitLabels();
		
	}
	
	///////////////////////////////////////////////////////////////////////////
	private void Start() {
		
		// The label bounds come from the text mesh, so the mesh is rebuilt first so that it
		// matches the text set in InitLabels.
		locLevel.ForceMeshUpdate();
		levelLabel.ForceMeshUpdate();
		locBestScore.ForceMeshUpdate();
		bestScoreLabel.ForceMeshUpdate();
		
		CenterLabels(locLevel, levelLabel, 	0.08f);
		CenterLabels(locBestScore, bestScoreLabel, 0.12f);
		
	}
	
	///////////////////////////////////////////////////////////////////////////
	private void InitLabels() {
		
		TTDataCenter dataCenter			= UIController.shared.dataCenter;
		TTGameData gameData				= dataCenter.gameData;
		
		locPaused.text = SL.GAME_PAUSED;
		locLevel.text = SL.GAME_LEVEL;
		locBestScore.text = SL.GAME_BEST_SCORE;
		
		bestScoreLabel.text = gameData.ScoreForLevel(level, gameMode).ToString();
		
		
		if (level.parentSet.setType == TTSetType.RegularSet) {
			// Level indexes start at 0 and are shown starting at 1. A regular set shows its short
			// name, a dash, then the number. Other set types show only the number.
			levelLabel.text = level.parentSet.shortDisplayName + " - " + (level.levelIndex+1);
		}
		else {
			levelLabel.text = ""+(level.levelIndex+1);
		}
	}
		
	///////////////////////////////////////////////////////////////////////////
	private void UpdateToggles() {
		
		TTDataCenter dataCenter			= UIController.shared.dataCenter;
		musicButton.sprite 				= dataCenter.musicOn ? musicOnSprite : musicOffSprite;
		soundButton.sprite 				= dataCenter.soundOn ? soundOnSprite : soundOffSprite;
	}
	
	///////////////////////////////////////////////////////////////////////////
	private void CenterLabels(TextMeshPro labelOne, TextMeshPro labelTwo, float padding) {

		float wOne		= labelOne.bounds.size.x;
		float wTwo		= labelTwo.bounds.size.x;
		// This is half the total width of both labels plus the padding. For example, with wOne 1,
		// padding 0.08 and wTwo 0.5, it is 0.79, label one is centered at -0.29 and label two at
		// 0.54, so the pair runs from -0.79 to 0.79.
		float wCombined		= (wOne + padding + wTwo) / 2.0f;
		
		Vector3 oneLocalPos		= labelOne.rectTransform.localPosition;
		Vector3 twoLocalPos		= labelOne.rectTransform.localPosition;
		
		// default to middle
		oneLocalPos.x = -wCombined + wOne/2.0f;
		twoLocalPos.x = oneLocalPos.x + wOne/2.0f + padding + wTwo/2.0f;
		
		labelOne.rectTransform.localPosition 	= oneLocalPos;
		labelTwo.rectTransform.localPosition 	= twoLocalPos;
	}
		
	///////////////////////////////////////////////////////////////////////////
	public void LevelsButtonPressed() {
		// The ad manager is told the level was quit before the scene changes.
		UIController.shared.adManager.LevelQuit();
		UIController.shared.ExitToLevelSelectScene();
	}
	
	///////////////////////////////////////////////////////////////////////////
	public void ReloadButtonPressed() {
		// The game controller may be missing, and the pop-up is dismissed either way.
		if (GameController.Instance != null) {
			GameController.Instance.ReloadButtonPressedFromPausePopUp();
		}
		Dismiss();
	}
	
	///////////////////////////////////////////////////////////////////////////
	public void ResumeButtonPressed() {
		Dismiss();
	}
	
	///////////////////////////////////////////////////////////////////////////
	public void SoundButtonPressed() {
		
		TTDataCenter dataCenter = UIController.shared.dataCenter;
		dataCenter.SetSoundOn(!dataCenter.soundOn);
		UpdateToggles();
		
		// The button sound is forced only when sound has just been turned on, so the tap can be
		// heard.
		if (dataCenter.soundOn) {
			UIController.shared.audioManager.ForcePlayButtonSound();
		}
	}
	
	///////////////////////////////////////////////////////////////////////////
	public void MusicButtonPressed() {
			
		TTDataCenter dataCenter = UIController.shared.dataCenter;
		dataCenter.SetMusicOn(!dataCenter.musicOn);
		UpdateToggles();
		
		UIController.shared.audioManager.PlayButtonSound();
	}
	
	///////////////////////////////////////////////////////////////////////////
	public override void AndroidBackButtonPressed () {
		ResumeButtonPressed();
	}
}
