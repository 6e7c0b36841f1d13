/*
 * Sets up the main menu layer. Start chooses the Game Center button layout, adjusts layout for
 * iPhone X and HD mode, starts an endless lamp swing and menu music, subscribes to event-manager
 * events and fills the special-cheese counter. Button handlers switch scenes through UIController,
 * or open the options or store layer with this layer as owner so those layers can transition back.
 * Cloud checks are requested at start, on resume, on data-to-pull events and when a transition in
 * completes, but are skipped once isExiting is set. OnDestroy removes the four subscriptions that
 * Start adds.
 */
using UnityEngine;
using RenleDex;

using DG.Tweening;
using HedgehogTeam.EasyTouch;
using TMPro;

using Stores;

public class MainMenuLayer : TransitionableLayer
{
	public SpriteRenderer fridge;
	public SpriteRenderer lamp;
	public SpriteRenderer bg;
	public SpriteRenderer logoSprite;

	public GameObject lampAnchor;

	public HomeMouse mouse;
	public GameObject gameCenterButton;
	public GameObject storeButton;
	public GameObject optionsButton;
	public GameObject playButton;

	public OptionsLayer optionsLayer;

	public GameObject singleGCButtonLayout;
	public GameObject twoGCButtonsLayout;

	public GameObject storeLayerPrefab;
	private StoreLayer storeLayer;

	public GameObject middleColumn;

	public GameObject mouseShadow;
	
	public BLocalize partyButtonLocalize;
	public TextMeshPro specialCheeseLabel;

	private void CheckCloudData() {
		// isExiting is set by PlayButtonPressed or when the transitioner starts moving away from
		// this layer, so leaving the menu stops further cloud checks.
		if (isExiting) {
			return;
		}
		UIController.shared.dataCenter.CheckCloudData();
	}

	private void TTEventManager_OnThereIsDataToPull() {
		CheckCloudData();
	}

	private void TTEventManager_OnAppWillResume() {
		CheckCloudData();
	}

	void Start ()
	{
		CheckCloudData();

		if (TTConfig.USE_SINGLE_GC_BUTTON)
		{
			singleGCButtonLayout.SetActive(true);
			twoGCButtonsLayout.SetActive(false);
		}
		else
		{
			singleGCButtonLayout.SetActive(false);
			twoGCButtonsLayout.SetActive(true);
		}

		if (Device.IsIPhoneX() && middleColumn != null) { 
			var localPos = middleColumn.transform.localPosition;
			localPos.y = 0.05f;
			middleColumn.transform.localPosition = localPos;
			logoSprite.transform.localScale = new Vector3(0.96f,0.96f,1);
		}
		
		// Starting at -2 degrees, the same as eulerDown, lets the loop begin without a jump. Each
		// leg takes 1 s, swinging to +1 degree and back, and the sequence repeats forever.
		lampAnchor.transform.localEulerAngles = new Vector3(0, 0, -2);
		var lampSeq = DOTween.Sequence();
		lampSeq.SetLoops(-1, LoopType.Restart);
		var eulerUp = new Vector3(0, 0, 1);
		var eulerDown = new Vector3(0,0,-2);
		var swingUp = lampAnchor.transform.DOLocalRotate(eulerUp, 1.0f).SetEase(CustomEase.CCEaseInOut);
		swingUp.easePeriod = 1.5f;
		var swingDown = lampAnchor.transform.DOLocalRotate(eulerDown, 1.0f).SetEase(CustomEase.CCEaseInOut);
		swingDown.easePeriod = 1.5f;
		lampSeq.Append(swingUp);
		lampSeq.Append(swingDown);
		lampSeq.Play();
		
		if (Device.HD_MODE)
		{
			// In HD mode the mouse position and the lamp's X are multiplied by
			// Constants.iPadScaleMultiplier; the fridge is not. The lamp's Y is 3.2 plus 3/8 of
			// the lamp height, so a height of 2 gives 3.95.
			mouse.transform.position = new Vector3(-3.52f* Constants.iPadScaleMultiplier, -0.41999984f* Constants.iPadScaleMultiplier, -0.01f);
			fridge.transform.localPosition = new Vector3(3.17f, -0.54f, -0.01f);
			
			var lampHeight = lamp.bounds.size.y;
			var lampOffset = 0.375f * lampHeight;
			lampAnchor.transform.localPosition = new Vector3(-2.2199998f * Constants.iPadScaleMultiplier, lampOffset + 3.2f,-0.5f);

			if (mouseShadow != null)
			{
				mouseShadow.SetActive(false);
			}
		}
		else
		{
			mouse.transform.position = new Vector3(-3.4399998f, -0.42000008f, -0.01f);
		}
		
		mouse.transform.eulerAngles = new Vector3(0, 0, 6);
		
		UIController.shared.audioManager.StartMenuBackgroundMusic();
		
		TTEventManager.OnAndroidBackButtonPressedWithNoPopUp += OnAndroidBackButtonPressed;
		
		// The first menu entry only sets the flag. Later entries notify the ad manager, as does
		// _TransitionInMiddle when this layer comes back within the scene.
		if (UIController.shared.initialEntryToMainMenuHappened)
		{
			UIController.shared.adManager.BackToMainMenu();
		}
		else
		{
			UIController.shared.initialEntryToMainMenuHappened = true;
		}

		TTEventManager.OnAppWillResume += TTEventManager_OnAppWillResume;
		TTEventManager.OnThereIsDataToPull += TTEventManager_OnThereIsDataToPull;

		NewsManager.shared.CanShowNews();
		TTEventManager.OnNewsReceived += TTEventManager_OnOnNewsReceived;

		HandleSpecialEvents();
	}

	void TTEventManager_OnOnNewsReceived ()
	{
		// News is ignored while the layer is fading in or leaving; Start already asked once
		// directly.
		if (isTransitioningIn || isExiting) return;
		NewsManager.shared.CanShowNews();
	}

	void OnDestroy()
	{
		TTEventManager.OnAndroidBackButtonPressedWithNoPopUp -= OnAndroidBackButtonPressed;
		TTEventManager.OnAppWillResume -= TTEventManager_OnAppWillResume;
		TTEventManager.OnThereIsDataToPull -= TTEventManager_OnThereIsDataToPull;
		TTEventManager.OnNewsReceived -= TTEventManager_OnOnNewsReceived;
	}

	/// <summary>
	/// Sums obtained and total cheeses over whichever of the four seasonal sets exist. For example,
	/// sets at 3/10 and 5/12 show "8/22" with an orange slash, and no sets shows 0/0.
	/// </summary>
	private void HandleSpecialEvents() {
		var controller = UIController.shared;
		var collected = 0;
		var total = 0;
		var specialSets = new System.Collections.Generic.List<TTSet>();
		
		var valentineSet = controller.setLevelData.GetValentineSet();
		if (valentineSet != null) {
			specialSets.Add(valentineSet);
		}

		var halloweenSet = controller.setLevelData.GetHalloweenSet();
		if (halloweenSet != null) {
			specialSets.Add(halloweenSet);
		}

		var christmasSet = controller.setLevelData.GetChristmasSet();
		if (christmasSet != null) {
			specialSets.Add(christmasSet);
		}

		var summerSet = controller.setLevelData.GetSummerSet();
		if (summerSet != null) {
			specialSets.Add(summerSet);
		}
		
		foreach (var specialSet in specialSets) {
			var info = UIController.shared.dataCenter.gameData.CheeseInfoForCasualPlusPuzzleMode(specialSet);
			collected = collected + info.obtainedCheeses;
			total = total + info.totalCheeses;
		}
		
		specialCheeseLabel.text = collected + Utils.WrapInTTOrangeColorTag("/") + total;

		if (partyButtonLocalize != null && partyButtonLocalize.mTargetLabel != null) {
			partyButtonLocalize.mTargetLabel.TTConsiderLanguageFontChange(false);
		}
	}

	private void PartyButtonPressed() {
		UIController.shared.SwitchToPartyFromMainMenu();
	}
	
	public void OnAndroidBackButtonPressed()
	{
		// The app quits only when the layer is active, not transitioning in or exiting, and
		// EasyTouch input is enabled.
		if (layerReady)
		{
			if (EasyTouch.GetEnabled()) {				
				Application.Quit();
			}
		}
	}

	public override void TransitionInWillBegin() {
		if (partyButtonLocalize != null && partyButtonLocalize.mTargetLabel != null) {
			partyButtonLocalize.mTargetLabel.TTConsiderLanguageFontChange(false);
		}
	}

	public override void TransitionInComplete()
	{
		CheckCloudData();
	}

	private void OptionsButtonPressed()
	{
		optionsLayer.TransitionFromOwner(this);
	}
	
	private void PlayButtonPressed()
	{
		// Set before switching so the cloud-check, news and back-button handlers ignore events
		// from then on.
		isExiting = true;
		UIController.shared.SwitchToSetSelectSceneFromMainMenu();
	}
	
	private void StoreButtonPressed()
	{
		// The store layer is created on the first press and reused afterwards. It is deactivated
		// right after creation, leaving the transition to show it.
		if (storeLayer == null)
		{
			storeLayer = Instantiate(storeLayerPrefab).GetComponent<StoreLayer>();
			storeLayer.gameObject.SetActive(false);
		}

		storeLayer.TransitionFromOwner(this);
	}
	
	private void GameCenterButtonPressed()
	{
		UIController.shared.achievementManager.ShowGameCenter();
	}

	private void LeaderboardButtonPressed()
	{
		UIController.shared.achievementManager.ShowLeaderboards();
	}

	private void AchievementsButtonPressed()
	{
		UIController.shared.achievementManager.ShowAchievements();
	}

	public override void _TransitionInMiddle() {
		UIController.shared.adManager.BackToMainMenu();
	}
}
