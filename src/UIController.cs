/*
 * Game-wide controller reached through UIController.shared; it boots the game and drives scene
 * changes. The instance that keeps its object runs the setup in Awake. That setup initialises
 * device data, store and analytics, sets the font and culture for the current language, loads the
 * main and event level JSON into setLevelData, picks a starting set and level, and subscribes to
 * language and transition events. Navigation methods record the target scene, fade colour and
 * flags, then additively load the transition scene. The Pop methods return a one-shot value and
 * restore its default, so each setting lasts for one read.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using TMPro;
using System.Globalization;
using RenleDex;
using I2.Loc;

public class UIController: MonoBehaviour {

	private static UIController _shared = null;
	public UIParent uiParent;
	public WaitLayer waitLayer;
	public static bool canUseFirebase;
	public PopUpManager popUpManager;

	public TTDataCenter dataCenter;
	public TTSetLevelData setLevelData;
	public WithinSceneTransition layerTransitioner;
	public PurchaseManager purchaseManager;
	public TTAudioManager audioManager;
	public AchievementManager achievementManager;
	public AdManager adManager;
	public LinkManager linkManager;
	public AnalyticsManager analyticsManager;
	public StoreIntegrations storeIntegrations;
	public RemoteConfigManager remoteConfigManager;

	private CultureInfo _currentCultureInfo = CultureInfo.InvariantCulture;

	public TMP_FontAsset mainFontAsset;
	public TMP_FontAsset russianFontAsset;
	public TMP_FontAsset japaneseFontAsset;
	private TMP_FontAsset _currentFontAsset;
	public TMP_FontAsset currentFontAsset {
		get { return _currentFontAsset; }
	}

	public CultureInfo GetCurrentCultureInfo() {
		return _currentCultureInfo;
	}

	/// <summary>
	/// Stays -1 until a navigation method picks a target scene.
	/// </summary>
	public int sceneToSwitchTo = -1;
	public Color sceneSwitchColor = Color.black;
	public float _sceneSwitchDuration = 0.5f;
	public TTSet activeSet;
	public TTLevel activeLevel;
	public bool wearingHelmet;
	public GameMode activeGameMode {
		get { return dataCenter.gameMode; }
		set { dataCenter.SetGameMode(value); }
	}
	public bool transitioningFromMainMenu;
	public bool animateSetLayerToNextSet = false;
	public bool switchedToLevelSelectSceneFromMainMenuOrParty;
	public TextAsset levelsJson;
	public TextAsset halloweenLevelsJson;
	public TextAsset christmasLevelsJson;
	public TextAsset valentineLevelsJson;
	public TextAsset summerLevelsJson;

	private bool _suppressLevelStartAnimation;
	public bool _showIntroMovieBetweenScenes = false;

	/// <summary>
	/// Example: after OpenFinaleScene the first call returns 0.75 and the next returns the 0.5
	/// default.
	/// </summary>
	public float PopSceneSwitchDuration() {
		float retVal = _sceneSwitchDuration;
		_sceneSwitchDuration = 0.5f;
		return retVal;
	}

	/// <summary>
	/// Set by ReloadLevel; reading it clears it, so only the first check after a reload sees true.
	/// </summary>
	public bool PopSuppressLevelStartAnimationStatus() {
		bool retVal = _suppressLevelStartAnimation;
		_suppressLevelStartAnimation = false;
		return retVal;
	}

	public bool PopShowIntroMovieBetweenScenes() {
		bool retVal = _showIntroMovieBetweenScenes;
		_showIntroMovieBetweenScenes = false;
		return retVal;
	}

	private int waiting;
	public void IncrementWaiting() {
		waitLayer.IncrementWaiting();
	}

	public void DecrementWaiting() {
		waitLayer.DecrementWaiting();
	}

	public bool initialEntryToMainMenuHappened = false;

	public int numSceneTransitions;

	/// <summary>
	/// Searches the loaded scenes on first use and caches the result; a null result is not cached,
	/// so the search repeats on the next access.
	/// </summary>
	public static UIController shared {
		get {
			if (_shared == null) {
				_shared = (UIController)FindObjectOfType(typeof(UIController));
			}

			return _shared;
		}
	}
	
	void Awake () {
		// An instance other than the cached one destroys its GameObject at once and skips the
		// setup, so events are not subscribed twice.
		if ((_shared != null) && (_shared != this)) {
			DestroyImmediate(gameObject);
		} else {
			Debug.Log("-- Awaking UIController");

			// Tweens then ignore Time.timeScale by default and keep running while game time is
			// slowed or paused.
			DG.Tweening.DOTween.defaultTimeScaleIndependent = true;

			_shared = shared;

			Application.targetFrameRate = 60;
			
			Device.InitDeviceData();

			storeIntegrations.Init();
			analyticsManager.Init();
			// Called directly so the font and culture are ready before any language-change event
			// arrives.
			OnLanguageChanged();

			// Setup levels
			var dict = (IDictionary)Fabric.Internal.ThirdParty.MiniJSON.Json.Deserialize(levelsJson.text);
			setLevelData = new TTSetLevelData();
			setLevelData.InitWithDictionary(dict);

			var halloweenDict = (IDictionary)Fabric.Internal.ThirdParty.MiniJSON.Json.Deserialize(halloweenLevelsJson.text);
			setLevelData.AppendHalloweenEventDictionary(halloweenDict);

			var christmasDict = (IDictionary)Fabric.Internal.ThirdParty.MiniJSON.Json.Deserialize(christmasLevelsJson.text);
			setLevelData.AppendChristmasEventDictionary(christmasDict);

			var valentineDict = (IDictionary)Fabric.Internal.ThirdParty.MiniJSON.Json.Deserialize(valentineLevelsJson.text);
			setLevelData.AppendValentineEventDictionary(valentineDict);

			var summerDict = (IDictionary)Fabric.Internal.ThirdParty.MiniJSON.Json.Deserialize(summerLevelsJson.text);
			setLevelData.AppendSummerEventDictionary(summerDict);

			// Starting selection is the set at index 0 and its level 10 until navigation replaces
			// them.
			activeSet = setLevelData.GetSetAtIndex(0);
			activeLevel = activeSet.GetLevel(10);

			TTEventManager.OnLanguageChanged += OnLanguageChanged;
			TTEventManager.OnSceneTransitionEnded += OnSceneTransitionEnded;

			remoteConfigManager.Init();
		}
	}

	void OnApplicationQuit()
    {
        TTEventManager.AppMightQuit();
    }

    /// <summary>
    /// Pausing raises the same AppMightQuit event as quitting, and unpausing raises AppWillResume.
    /// </summary>
    void OnApplicationPause(bool paused)
    {
        if (paused)
            TTEventManager.AppMightQuit();
        else
            TTEventManager.AppWillResume();
    }

	/// <summary>
	/// Counts down the value that FinalExecuteSceneTransition sets to 1, bringing it back to 0 when
	/// the transition ends.
	/// </summary>
	void OnSceneTransitionEnded() {
		numSceneTransitions--;
	}

	/// <summary>
	/// Runs at startup and on every language-change event. "ru" and "ja" get their own font assets
	/// and every other code gets mainFontAsset.
	/// </summary>
	public void OnLanguageChanged() 
	{
		string newLanguage = LocalizationManager.CurrentLanguageCode; 
		_currentCultureInfo = TTLoc.GetCultureInfoForLanguageCode(newLanguage);

		if (newLanguage == "ru") {
			_currentFontAsset = russianFontAsset;
		} else if (newLanguage == "ja") {
			_currentFontAsset = japaneseFontAsset;
		} else {
			_currentFontAsset = mainFontAsset;
		}
	}

	/// <summary>
	/// Sets the in-flight count to 1 instead of adding to it, then stacks the transition scene on
	/// the current one; the destination stays in sceneToSwitchTo.
	/// </summary>
	void FinalExecuteSceneTransition() {
		numSceneTransitions = 1;
		// load the transition scene additively
		SceneManager.LoadScene(Scenes.TransitionScene, LoadSceneMode.Additive);
	}

	/// <summary>
	/// Does nothing without an active set; otherwise the level is looked up by number in that set.
	/// </summary>
	public void StartLevel(int levelNumber){
		if (activeSet != null) {
			activeLevel = activeSet.GetLevel(levelNumber);
			sceneToSwitchTo = Scenes.GameScene;
			sceneSwitchColor = Color.black;
			FinalExecuteSceneTransition();
		}
	}

	public void StartLevel(TTLevel level){
		activeLevel = level;
		sceneToSwitchTo = Scenes.GameScene;
		sceneSwitchColor = Color.black;
		FinalExecuteSceneTransition();
	}

	/// <summary>
	/// Quick reloads flash white with the 0.5 duration, while full ones fade black with whatever
	/// duration is pending. Both suppress the next level-start animation.
	/// </summary>
	public void ReloadLevel(TTLevel level, bool quickVersion) {
		sceneToSwitchTo = Scenes.GameScene;
		if (quickVersion) {
			sceneSwitchColor = Color.white;
			_sceneSwitchDuration = .5f;
		} else {
			sceneSwitchColor = Color.black;
		}
		_suppressLevelStartAnimation = true;
		FinalExecuteSceneTransition();
	}

    /// <summary>
    /// Returns to the first set and uses a longer 0.75 fade.
    /// </summary>
    public void OpenSetSelectSceneAfterFinaleLayer() {
		activeSet = setLevelData.GetSetAtIndex(0);
		transitioningFromMainMenu = false;
		sceneToSwitchTo = Scenes.SetSelectScene;
        sceneSwitchColor = Color.black;
        _sceneSwitchDuration = .75f;
		FinalExecuteSceneTransition();
	}

	public void OpenFinaleScene() {
		transitioningFromMainMenu = false;
		sceneToSwitchTo = Scenes.FinaleScene;
        sceneSwitchColor = Color.black;
        _sceneSwitchDuration = .75f;
		FinalExecuteSceneTransition();
	}

	public void BackToSetSelectScene(bool animateToNextPage){
		animateSetLayerToNextSet = animateToNextPage;
		transitioningFromMainMenu = false;
		sceneToSwitchTo = Scenes.SetSelectScene;
		sceneSwitchColor = Color.black;
		FinalExecuteSceneTransition();
	}

	public void ExitToLevelSelectScene()
	{
		sceneSwitchColor = Color.black;
		sceneToSwitchTo = Scenes.LevelSelectScene;
		FinalExecuteSceneTransition();
	}

	public void OpenLevelSelectSceneFromSpecialFinaleScene()
	{
    	sceneSwitchColor = Color.black;
		sceneToSwitchTo = Scenes.LevelSelectScene;
		FinalExecuteSceneTransition();
	}

	public void SwitchToSelectLevelForSet(TTSet forSet){

    	// Switching to Casual when puzzle mode is locked for the set writes the mode through
    	// dataCenter.SetGameMode before the scene changes.
    	if (activeGameMode != GameMode.Casual && dataCenter.gameData.IsPuzzleModeLocked(forSet)) {
            activeGameMode = GameMode.Casual;
        }

		sceneToSwitchTo = Scenes.LevelSelectScene;
		activeSet = forSet;
		sceneSwitchColor = Color.black;
		FinalExecuteSceneTransition();
	}

	public void SwitchToPartyFromMainMenu() {
		sceneToSwitchTo = Scenes.PartyScene;
		sceneSwitchColor = Color.black;
		FinalExecuteSceneTransition();

	}

	/// <summary>
	/// Same as SwitchToSelectLevelForSet, but also records that level select was entered from the
	/// main menu or party.
	/// </summary>
	public void SwitchToSelectLevelFromMainMenuOrParty(TTSet forSet){

		if (activeGameMode != GameMode.Casual && dataCenter.gameData.IsPuzzleModeLocked(forSet)) {
            activeGameMode = GameMode.Casual;
        }

		switchedToLevelSelectSceneFromMainMenuOrParty = true;
		sceneToSwitchTo = Scenes.LevelSelectScene;
		activeSet = forSet;
		sceneSwitchColor = Color.black;
		FinalExecuteSceneTransition();
	}

	public void SwitchToSetSelectSceneFromMainMenu() {
		switchedToLevelSelectSceneFromMainMenuOrParty = false;
		transitioningFromMainMenu = true;
		sceneToSwitchTo = Scenes.SetSelectScene;
		sceneSwitchColor = Color.black;
		FinalExecuteSceneTransition();
	}

	/// <summary>
	/// Clears the entry flag; backToPartyIfExists chooses the party scene over the main menu.
	/// </summary>
	public void BackToMainMenuScene(bool backToPartyIfExists = false){
		switchedToLevelSelectSceneFromMainMenuOrParty = false;
		if (backToPartyIfExists) {
			sceneToSwitchTo = Scenes.PartyScene;
		} else {
			sceneToSwitchTo = Scenes.MainMenuScene;
		}
		sceneSwitchColor = Color.black;
		FinalExecuteSceneTransition();
	}

	public void BeginWithMainMenuScene(){
		sceneToSwitchTo = Scenes.MainMenuScene;
		sceneSwitchColor = Color.black;
		FinalExecuteSceneTransition();
	}

	public void SwitchToVideoScene() {
		// Turn on sound and music for the first time on start of intro video, not on end of video
		dataCenter.SetSoundOn(true);
		dataCenter.SetMusicOn(true);
		audioManager.StartGameBackgroundMusic();

		sceneToSwitchTo = Scenes.FullScreenVideoScene;
		sceneSwitchColor = Color.black;
		FinalExecuteSceneTransition();
	}

	/// <summary>
	/// Starts level 1 of the active set, or does nothing if no set is active.
	/// </summary>
	public void IntroVideoFinished() 
	{
		StartLevel(1);
	}
}
