/*
 * An options screen entered through TransitionFromOwner, which records the owner so Back and the
 * Android back button return there. The music and sound buttons flip data-center settings and
 * redraw their sprites and labels. The language button cycles through TTLoc.languageCodes. Every
 * transition in refreshes the toggles and the language sprite, and Start shows either the progress
 * button or the reset button depending on config.
 */
using UnityEngine;
using RenleDex;

using HedgehogTeam.EasyTouch;
using TMPro;

public class OptionsLayer : TransitionableLayer
{
	private TransitionableLayer ownerLayer;
	
	public GameProgressLayer			gameProgressLayer;
	public CreditsLayer			creditsLayer;

	public SpriteRenderer musicButton;
	public SpriteRenderer soundButton;
	public Sprite musicOffSprite;
	public Sprite musicOnSprite;
	public Sprite soundOffSprite;
	public Sprite soundOnSprite;
	public BLocalize musicLabel;
	public BLocalize soundLabel;
	
	public GameObject resetButton;
	public GameObject progressButton;
	public SpriteRenderer languageButtonRenderer;
	public Sprite[] languageButtonSprites;

	void Start() {
		TTEventManager.OnAndroidBackButtonPressedWithNoPopUp += OnAndroidBackButtonPressedWithNoPopUp;

		if (TTConfig.PROGRESS_MENU_ENABLED) {
			progressButton.SetActive(true);
			resetButton.SetActive(false);
		}
		else {
			progressButton.SetActive(false);
			resetButton.SetActive(true);
		}
	}

	void OnDestroy()
	{
		TTEventManager.OnAndroidBackButtonPressedWithNoPopUp -= OnAndroidBackButtonPressedWithNoPopUp;
	}
	
	void OnAndroidBackButtonPressedWithNoPopUp()
	{
		if (!layerReady) {
			return;
		}

		if (EasyTouch.GetEnabled())
		{
			BackButtonPressed();
		}
	}
	
	public void TransitionFromOwner(TransitionableLayer owner)
	{
		ownerLayer = owner;
		UIController.shared.layerTransitioner.Transition(ownerLayer, this);
	}

	private void ResetButtonPressed()
	{
		ResetHandler.ResetButtonPressed();
	}

	private void BackButtonPressed()
	{
		if (!layerReady) {
			return;
		}

		// ownerLayer stays null until TransitionFromOwner runs, so the layer must be entered that
		// way.
		UIController.shared.layerTransitioner.Transition(this, ownerLayer);
	}

	private void ProgressButtonPressed()
	{
		gameProgressLayer.TransitionFromOwner(this);
	}
	
	private void CreditsButtonPressed()
	{
		creditsLayer.TransitionFromOwner(this);
	}

	private void ContactUsButtonPressed() {
		// The email carries -1 if the entitlement lookup throws; the exception is logged.
		int debugCode = -1;
		try {
			debugCode = UIController.shared.dataCenter.gameData.GetPaidIOSUserEntitlements();
		}
		catch (System.SystemException e) {
			Debug.LogException(e);
		}

		TTPluginHelper.Instance.SendEmail("RenleDex", "\n\n----------\nDebug code: " + debugCode);
	}

	public override void TransitionInWillBegin() {
		UpdateToggles();
	}

	public override void TransitionInComplete()
	{

	}

	public void LanguageButtonPressed() {
		UpdateLanguages(true);
		UIController.shared.audioManager.PlayButtonSound();
	}

	/// <summary>
	/// Finds the current language case-insensitively, defaulting to index 0 if it is not listed.
	/// With increment, index 2 of 3 codes becomes 3 and wraps to 0. When called with false from
	/// UpdateToggles, it reapplies the current language and still raises LanguageChanged.
	/// </summary>
	private void UpdateLanguages(bool increment) {
		var localLanguageCode = I2.Loc.LocalizationManager.CurrentLanguageCode;
		var idx = 0;
		var numLanguageCodes = TTLoc.languageCodes.Length;

		for (var i = 0; i < numLanguageCodes; i++) {
			if (string.Equals(localLanguageCode, TTLoc.languageCodes[i], System.StringComparison.OrdinalIgnoreCase)) {
				idx = i;
				break;
			}
		}

		if (increment) {
			idx += 1;
		}
		if (idx >= numLanguageCodes) {
			idx = 0;
		}

		//opposite case, when we change the languages but we don't refresh them
		if (TTLoc.languageCodes.Length != languageButtonSprites.Length) {
			idx = 0;
		}

		var desiredCode = TTLoc.languageCodes[idx];

		//if we change the language, it will call the event OnLocalize 
		I2.Loc.LocalizationManager.CurrentLanguageCode = desiredCode;
		TTEventManager.LanguageChanged();

		languageButtonRenderer.sprite = languageButtonSprites[idx];
		if (increment) {
			// Fonts on every TextMeshPro label are refreshed only when the user changes the
			// language.
			foreach (var label in FindObjectsOfType<TextMeshPro>()) {
				label.TTConsiderLanguageFontChange(false);
			}
		}
	}

	private void UpdateToggles() {
		var dataCenter = UIController.shared.dataCenter;
		musicButton.sprite = dataCenter.musicOn ? musicOnSprite : musicOffSprite;
		soundButton.sprite = dataCenter.soundOn ? soundOnSprite : soundOffSprite;
		musicLabel.SetTerm(dataCenter.musicOn ? SL.OPTIONS_MUSIC_ON_term : SL.OPTIONS_MUSIC_OFF_term);
		soundLabel.SetTerm(dataCenter.soundOn ? SL.OPTIONS_SOUND_ON_term : SL.OPTIONS_SOUND_OFF_term);
		UpdateLanguages(false);
	}

	public void SoundButtonPressed()
	{
		var dataCenter = UIController.shared.dataCenter;
		dataCenter.SetSoundOn(!dataCenter.soundOn);
		UpdateToggles();
		// The click sound plays only when sound has just been turned on.
		if (dataCenter.soundOn) {
			UIController.shared.audioManager.ForcePlayButtonSound();
		}
	}
	
	public void MusicButtonPressed()
	{
		var dataCenter = UIController.shared.dataCenter;
		dataCenter.SetMusicOn(!dataCenter.musicOn);
		UpdateToggles();
		UIController.shared.audioManager.PlayButtonSound();
	}
}
