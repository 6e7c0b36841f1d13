/*
 * Builds and runs the level-selection screen for one set: it loads the set's background resources,
 * lays the levels out as doors in pages of ten, and keeps the cheese counter, mode slider and
 * current page in step with the active game mode. Start must call InitWithSet first, because the
 * slider lock and the cheese label read currentSet, which InitWithSet assigns. Touches arrive
 * through EasyTouch's events. A press stays viable for choosing a door until it moves past a
 * distance limit, and from then on it is passed to the pager as a drag. Leaving for a level or for
 * the previous scene sets isExiting, which TransitionInComplete checks before asking for news.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using HedgehogTeam.EasyTouch;
using RenleDex;

public class LevelsLayer : TransitionableLayer
{
    [Header( "Editor Links" )]
    public TextMeshPro cheeseCountLabel;
    public CasualPuzzleSlider casualPuzzleSlider;
    public TTPagerControl pagerControl;
    public TTPager pager;
    public SpriteRenderer bgSpriteRenderer;
    public GameObject levelDoorPrefab;
    public HelmetButton helmetButton;
    public GameObject storeLayerPrefab;

    [Header( "Level resource prefabs" )]
    public GameObject kitchenResources;
    public GameObject livingRoomResources;
    public GameObject fitnessRoomResources;
    public GameObject garageResources;
    public GameObject gameRoomResources;
    public GameObject halloweenResources;
    public GameObject christmasResources;
    public GameObject valentinesResources;
    public GameObject summerResources;
    /// <summary>
    /// Either a GameResources already present in the scene or one instantiated from the prefab for
    /// the active set; it supplies the background sprite and an optional snow effect.
    /// </summary>
    private GameResources gameResources;

    [Space]
    [Header( "Other" )]
    private TTSet currentSet;

    /// <summary>
    /// Every door built by InitWithSet, in level order; a mode switch notifies each one.
    /// </summary>
    private List<LevelDoor> doors = new List<LevelDoor>(20);
    private Vector3 touchBeginPoint;
    /// <summary>
    /// True from touch start until the touch moves beyond the allowed distance or is cancelled;
    /// OnLevelSelected ignores selection while it is false, so a drag across a door does not open
    /// it.
    /// </summary>
    private bool viablePress = false;

    private bool backButtonGoesToMainMenu;

    /// <summary>
    /// The store layer is deactivated right after it is created, before TransitionFromOwner
    /// receives this layer as its owner.
    /// </summary>
    private void HelmetButtonPressed()
    {
        StoreLayer storeLayer = Instantiate( storeLayerPrefab ).GetComponent<StoreLayer>();

        storeLayer.gameObject.SetActive( false );
        storeLayer.TransitionFromOwner( this );
    }

    public override void TransitionInWillBegin()
    {

    }

    public override void TransitionInComplete()
    {
        // News is requested only once the layer has finished coming in and is not already leaving
        // for another scene.
        if ( !isExiting && !isTransitioningIn )
        {
            CanShowPopUp();

        }
    }


    private void CanShowPopUp()
    {
        NewsManager.shared.CanShowNews();
    }

    void Start()
    {
        // Must run first: it assigns currentSet, which the lock check and the cheese label below
        // read.
        InitWithSet( UIController.shared.activeSet );

        // Centers the slider horizontally, half a unit below the top edge.
        casualPuzzleSlider.transform.position = new Vector3( 0f,
                                                             Device.orthoScreenHeight * 0.5f - 0.5f,
                                                             -0.1f );

        Vector2 orthoSize = Device.orthoScreenSize;

        Vector3 helmetButtonSize = helmetButton.GetSize();
        helmetButton.InitWithSet( UIController.shared.activeSet, () =>
        {
            HelmetButtonPressed();
        } );

        // Puts the button's center in the top-left corner, half its width in from a 0.08 margin on
        // each edge; on a 10 x 6.4 view with a 0.6-wide button that gives (-4.62, 2.82).
        helmetButton.transform.localPosition = new Vector3(
            -orthoSize.x * 0.5f + 0.08f + helmetButtonSize.x * 0.5f,
            orthoSize.y * 0.5f - 0.08f - helmetButtonSize.x * 0.5f );

        // On iPhone X layouts the left margin becomes the device's left inset and the top margin
        // doubles to 0.16.
        if ( Device.IsIPhoneX() )
        {
            helmetButton.transform.localPosition = new Vector3(
              -orthoSize.x * 0.5f + Device.leftInset + helmetButtonSize.x * 0.5f,
              orthoSize.y * 0.5f - 0.16f - helmetButtonSize.x * 0.5f );
        }

        // The slider starts in the state that matches the current mode; the mode switch handler
        // passes true instead of false.
        if ( UIController.shared.activeGameMode == GameMode.Casual )
        {
            casualPuzzleSlider.SwitchToRegularMode( false );
        }
        else
        {
            casualPuzzleSlider.SwitchToPuzzleMode( false );
        }

        TTGameData gameData = UIController.shared.dataCenter.gameData;

        if ( gameData.IsPuzzleModeLocked( currentSet ) )
        {
            casualPuzzleSlider.LockSlider();
        }
        else
        {
            casualPuzzleSlider.UnlockSlider();
        }

        UpdateCheeseCountLabel();

        UIController.shared.audioManager.StartMenuBackgroundMusic();

        // These EasyTouch events are type-level, so OnDestroy must remove the same handlers or
        // they would keep calling into a destroyed layer.
        EasyTouch.On_TouchStart += On_TouchStart;
        EasyTouch.On_TouchDown += On_TouchDown;
        EasyTouch.On_TouchUp += On_TouchUp;
        EasyTouch.On_Cancel += On_TouchCancel;

        TTEventManager.OnAndroidBackButtonPressedWithNoPopUp += OnAndroidBackButtonPressedWithNoPopUp;
    }

    private void OnAndroidBackButtonPressedWithNoPopUp()
    {
        // The back button is ignored until the layer is ready and while EasyTouch input is
        // disabled.
        if ( !layerReady )
        {
            return;
        }

        if ( EasyTouch.GetEnabled() )
        {
            BackButtonPressed();
        }
    }

    private void UpdateCheeseCountLabel()
    {
        TTGameData gameData = UIController.shared.dataCenter.gameData;
        // Special event sets show their own obtained/total count; every other set shows the figure
        // from OverAllCheeseInfoForGameMode for the active mode, e.g. "12/30" with the slash
        // colored orange.
        if ( currentSet.setType == TTSetType.SpecialEventSet )
        {
            CheeseInfo cheeseInfo = gameData.CheeseInfoForSet( currentSet,
                                                               UIController.shared.activeGameMode );
            cheeseCountLabel.text = cheeseInfo.obtainedCheeses.ToString() +
                                Utils.WrapInTTOrangeColorTag( "/" ) +
                                cheeseInfo.totalCheeses.ToString();
        }
        else
        {
            CheeseInfo cheeseInfo = gameData.OverAllCheeseInfoForGameMode( UIController.shared.activeGameMode );
            cheeseCountLabel.text = cheeseInfo.obtainedCheeses.ToString() +
                                Utils.WrapInTTOrangeColorTag( "/" ) +
                                cheeseInfo.totalCheeses.ToString();
        }
    }

    void OnDestroy()
    {
        EasyTouch.On_TouchStart -= On_TouchStart;
        EasyTouch.On_TouchDown -= On_TouchDown;
        EasyTouch.On_TouchUp -= On_TouchUp;
        EasyTouch.On_Cancel -= On_TouchCancel;

        TTEventManager.OnAndroidBackButtonPressedWithNoPopUp -= OnAndroidBackButtonPressedWithNoPopUp;
    }

    /// <summary>
    /// Opens on the page that holds the highest unlocked level: index 23 gives page 2, using ten
    /// doors per page, which must match numPerPage in InitWithSet. An index at or past the level
    /// count falls back to the first page.
    /// </summary>
    void UpdateCurrentPageFromActivePage()
    {
        int levelIndex = UIController.shared.dataCenter.gameData.HighestUnlockedLevelIndexForSet( UIController.shared.activeSet,
                                                                                                  UIController.shared.activeGameMode );

        if ( levelIndex >= currentSet.numLevels )
        {
            pagerControl.currentPage = 0;
        }
        else
        {
            int pageNum = levelIndex / 10;
            pagerControl.currentPage = pageNum;
        }
    }

    public void BackButtonPressed()
    {
        if ( !layerReady )
        {
            return;
        }

        // Returns to whichever scene opened this one; both paths mark the layer as exiting so
        // TransitionInComplete stops requesting news.
        if ( UIController.shared.switchedToLevelSelectSceneFromMainMenuOrParty )
        {
            UIController.shared.BackToMainMenuScene( true );
            isExiting = true;
        }
        else
        {
            UIController.shared.BackToSetSelectScene( false );
            isExiting = true;
        }
    }

    public void InfoButtonPressed()
    {
        UIController.shared.popUpManager.ShowCasualPuzzleInfoPopUp( null );
    }

    public void CasualPuzzleModeSwitchButtonPressed()
    {
        // When puzzle mode is locked, the handler only shows a pop-up and leaves the mode, doors
        // and label unchanged.
        if ( UIController.shared.dataCenter.gameData.IsPuzzleModeLocked( currentSet ) )
        {
            UIController.shared.popUpManager.ShowPuzzleModeLockedPopUp();
            return;
        }


        UIController s = UIController.shared;

        // Toggles the shared mode and moves the slider to match; a mode that is neither Casual nor
        // Puzzle is left as it is, though doors, label and page are still refreshed.
        if ( s.activeGameMode == GameMode.Casual )
        {
            s.activeGameMode = GameMode.Puzzle;

            casualPuzzleSlider.SwitchToPuzzleMode( true );
        }
        else if ( s.activeGameMode == GameMode.Puzzle )
        {
            s.activeGameMode = GameMode.Casual;

            casualPuzzleSlider.SwitchToRegularMode( true );
        }

        // Each door receives the new mode; the status it got in InitWithSet already holds lock and
        // cheese values for both modes, so no game data is read here.
        foreach ( LevelDoor door in doors )
        {
            door.PuzzleModeSwitched( s.activeGameMode );
        }

        UpdateCheeseCountLabel();

        // The highest unlocked level is looked up per mode, so the page is recomputed after the
        // switch.
        UpdateCurrentPageFromActivePage();
    }

    public void InitWithSet( TTSet ttSet )
    {
        pagerControl.Init();

        // Constants.
        Vector2 orthoSize = Device.orthoScreenSize;

        // Instantiate prefab.
        gameResources = FindObjectOfType<GameResources>();
        // A GameResources already in the scene is reused; otherwise the prefab is chosen from the
        // active set's ID, and any unlisted ID falls back to the kitchen prefab.
        if ( gameResources == null )
        {
            switch ( UIController.shared.activeSet.setID )
            {
                case TTSetID.TTSetIDKitchen:
                    gameResources = Instantiate( kitchenResources ).GetComponent<GameResources>();
                    break;

                case TTSetID.TTSetIDLivingRoom:
                    gameResources = Instantiate( livingRoomResources ).GetComponent<GameResources>();
                    break;

                case TTSetID.TTSetIDFitnessRoom:
                    gameResources = Instantiate( fitnessRoomResources ).GetComponent<GameResources>();
                    break;

                case TTSetID.TTSetIDGarage:
                    gameResources = Instantiate( garageResources ).GetComponent<GameResources>();
                    break;

                case TTSetID.TTSetIDGameRoom:
                    gameResources = Instantiate( gameRoomResources ).GetComponent<GameResources>();
                    break;

                case TTSetID.TTSetIDValentine:
                    gameResources = Instantiate( valentinesResources ).GetComponent<GameResources>();
                    break;

                case TTSetID.TTSetIDChristmas:
                    gameResources = Instantiate( christmasResources ).GetComponent<GameResources>();
                    break;

                case TTSetID.TTSetIDHalloween:
                    gameResources = Instantiate( halloweenResources ).GetComponent<GameResources>();
                    break;

                case TTSetID.TTSetIdSummer:
                    gameResources = Instantiate( summerResources ).GetComponent<GameResources>();
                    break;

                default:
                    gameResources = Instantiate( kitchenResources ).GetComponent<GameResources>();
                    break;
            }
        }

        // A snow effect is spawned only by resource prefabs that carry one.
        if ( gameResources.snowEffectPrefab != null )
        {
            Instantiate( gameResources.snowEffectPrefab );
        }

        bgSpriteRenderer.sprite = gameResources.backgroundImage;

        Utils.AspectFit( bgSpriteRenderer, orthoSize );

        currentSet = ttSet;

        // A set with no levels gets only its background: no pages, no doors and no pager range.
        if ( ttSet.numLevels > 0 )
        {
            // The pager sits 0.2 above the bottom edge of the view.
            pager.transform.position = new Vector2( 0f, 0.2f - orthoSize.y * 0.5f );

            int numPerPage = 10;
            int perRow = 5;

            int numLevels = ttSet.numLevels;

            // The y value works out to 1.1 for any screen height (0.5h - 2.1 - (h - 6.4) / 2), so
            // the first row keeps a fixed offset from the center.
            Vector3 basePos = new Vector3( 1.2f - orthoSize.x * 0.5f,
                                            orthoSize.y * 0.5f - 2.1f - (orthoSize.y - 6.4f) / 2f,
                                            0f );

            float xDiff = 1.6f;
            // Row spacing scales with screen height: a 6.4-high view gives -2.3, which puts the
            // second row 2.3 below the first.
            float yDiff = -0.359375f * Device.orthoScreenHeight;

            float allDoorsWidth = xDiff * 4f;
            // This equals -allDoorsWidth / 2 = -3.2 on any screen, so the five columns sit at
            // -3.2, -1.6, 0, 1.6 and 3.2 around the center.
            basePos.x = ( orthoSize.x - allDoorsWidth ) / 2f - orthoSize.x * 0.5f;

            LevelsPage levelsPage = null;

            TTDataCenter dataCenter = UIController.shared.dataCenter;
            TTGameData gameData = dataCenter.gameData;
            GameMode gameMode = dataCenter.gameMode;

            for ( int i = 0; i < numLevels; i++ )
            {
                // A new page starts at every tenth level, including level 0, so levelsPage is
                // never null when a door is parented below.
                if ( i % numPerPage == 0 )
                {
                    levelsPage = LevelsPage.LevelsPageObject();
                    pagerControl.AddPage( levelsPage );
                    levelsPage.transform.parent = transform;
                }

                // Levels are fetched by their 1-based number, while levelIndex stays 0-based.
                TTLevel ttLevel = ttSet.GetLevel( i + 1 );

                // Lock state and cheese counts are gathered for both modes up front, so a mode
                // switch needs no rebuild.
                LevelPlayerStatus levelStatus;
                levelStatus = new LevelPlayerStatus();
                levelStatus.levelIndex = i;
                levelStatus.lockedForCasualMode = gameData.IsLevelLocked( ttLevel, GameMode.Casual );
                levelStatus.lockedForPuzzleMode = gameData.IsLevelLocked( ttLevel, GameMode.Puzzle );
                levelStatus.numCheeseForCasualMode = gameData.NumCheesesForLevel( ttLevel, GameMode.Casual );
                levelStatus.numCheeseForPuzzleMode = gameData.NumCheesesForLevel( ttLevel, GameMode.Puzzle );
                levelStatus.goldenFinish = gameData.IsPuzzleGoldenFinish( ttLevel );

                GameObject levelDoorObject = Instantiate( levelDoorPrefab );
                LevelDoor levelDoor = levelDoorObject.GetComponent<LevelDoor>();
                levelDoor.Init( levelStatus,
                                gameMode,
                                this );

                levelDoor.transform.parent = levelsPage.transform;

                // Example: i = 17 gives slot 7, row 1 and column 2, so the door sits at basePos +
                // (3.2, yDiff) on the second page.
                int pageNum = i / numPerPage;
                int slotIndex = i % numPerPage;
                int rowNum = slotIndex / perRow;
                int numInRow = slotIndex % perRow;

                levelDoor.transform.localPosition = basePos + new Vector3( xDiff * numInRow,
                                                                           yDiff * rowNum );

                levelDoor.transform.localScale = Vector3.one;
                doors.Add( levelDoor );


            }

            // The allowed page range runs 0.15 past each end; three pages give -0.15 to 2.15.
            pagerControl.SetMinMaxPage( -0.15f, ( pagerControl.pages.Count - 1 ) + 0.15f );

            UpdateCurrentPageFromActivePage();
        }

        // On iPhone X the pager is moved to a fixed local y of -2.7.
        if ( Device.IsIPhoneX() )
        {
            Vector3 pagerPos = pagerControl.pager.transform.localPosition;
            pagerPos.y = -2.7f;
            pagerControl.pager.transform.localPosition = pagerPos;
        }
    }

    public void OnLevelSelected( int levelNumber )
    {
        // A press that turned into a drag or was cancelled does not start a level.
        if ( viablePress )
        {
            // When the config enables it, Casual level 1 of the first set plays the intro video
            // instead; both paths stop the menu music first.
            if ( TTConfig.INTRO_VIDEO_ENABLED && UIController.shared.activeSet.setIndex == 0
                                              && levelNumber == 1
                                              && UIController.shared.activeGameMode == GameMode.Casual )
            {
                UIController.shared.audioManager.StopBackgroundMusic();
                UIController.shared.SwitchToVideoScene();
            }
            else
            {
                UIController.shared.audioManager.StopBackgroundMusic();
                UIController.shared.StartLevel( levelNumber );
            }

            isExiting = true;
        }
    }

    void On_TouchStart( Gesture gesture )
    {
        // The pager always receives the start of a touch, even when the press later selects a
        // door; it receives move updates only once the press stops being viable.
        pagerControl.On_TouchStart( gesture );

        touchBeginPoint = gesture.GetTouchToWorldPoint( 0f );
        viablePress = true;
    }

    void On_TouchDown( Gesture gesture )
    {
        if ( viablePress )
        {
            Vector3 pressPoint = gesture.GetTouchToWorldPoint( 0f );
            Vector3 moveDiff = pressPoint - touchBeginPoint;

            // The comparison uses squared lengths, so the constant holds the square of the allowed
            // movement distance.
            if ( moveDiff.sqrMagnitude > Constants.levelsLayerMaxViableTouchDistanceSq )
            {
                viablePress = false;
            }
        }

        // Once the finger has moved too far, every later move goes to the pager, so small jitters
        // never scroll the pages.
        if ( !viablePress )
        {
            pagerControl.On_TouchDown( gesture );
        }
    }

    void On_TouchCancel( Gesture gesture )
    {
        pagerControl.On_TouchCancel( gesture );
        viablePress = false;
    }

    void On_TouchUp( Gesture gesture )
    {
        // The pager finishes its gesture first; a final check then drops the press if the touch
        // was lifted too far from where it started.
        pagerControl.On_TouchUp( gesture );

        if ( viablePress )
        {
            Vector3 pressPoint = gesture.GetTouchToWorldPoint( 0f );
            Vector3 moveDiff = pressPoint - touchBeginPoint;

            if ( moveDiff.sqrMagnitude > Constants.levelsLayerMaxViableTouchDistanceSq )
            {
                viablePress = false;
            }
        }
    }
}
