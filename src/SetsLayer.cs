using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HedgehogTeam.EasyTouch;
using TMPro;
using RenleDex;
using DG.Tweening;
using EasingEquations;

public class SetsLayer : TTPagerControlDelegate {

    // decorative sprites
    private SpriteRenderer bg;

    public GameObject[] clouds;

    // cloudgameobject index matches index in this array
    private float[] cloudSpeeds;
    private SpriteRenderer[] cloudSpriteRenderers;

    public TextMeshPro cheeseCountLabel;
    public TextMeshPro titleLabel;

    private GameObject frontParentNode;
    private GameObject fadeInNode;

    // pages & pager
    public TTPagerControl pagerControl;
    private SetPage currentCenterPage;

    // used to handle bounce animations for lamp enter/exit
    private SetPage lampPage;
    private SetPage timelinePage;

    private float currentCenterPageRatio;

    private Vector3 touchBeginPoint;
    private bool viablePress;

    // if this value is set to true, the set layer will adjust after the pager moves its pages into a valid position
    private bool animateToPage = false;

    // if animateToPage is true, this value should be set to a valid page number.
    // if this is set, the pager will adjust to that page number after positioning is computed.
    // these settings will be reset after the animation is done
    private float animateToPageNumber;

    // temporary touch lock

    private bool _touchEnabled = true;
    /// <summary>
    /// Disabling touch also cancels any touch in progress, so a half-finished swipe or press can't
    /// complete after the lock; the back button follows the same flag.
    /// </summary>
    private void SetTouchEnabled(bool touchEnabled) {
        _touchEnabled = touchEnabled;
        if (!_touchEnabled) {
            On_TouchCancel(null);
        }
        backButton.isActive = _touchEnabled;
    }

    [Header("Editor links")]
    private GameObject leftEmptyPageSprite;

    // all available pages
    [Header("Set Pages")]
    public SetPage kitchenPage;
    [Header("Set Pages")]
    public SetPage livingRoomPage;
    [Header("Set Pages")]
    public SetPage garagePage;
    [Header("Set Pages")]
    public SetPage fitnessPage;
    [Header("Set Pages")]
    public SetPage gameRoomPage;
    public SetPage emptyPage;
    public SetPage comingSoonPage;
    public SetPage emptyRightPage;

    // fade in from main menu
    public bool transitionFromMainMenu;
    public SpriteRenderer fromMainMenuFadeInFloor;
    public SpriteRenderer fromMainMenuFadeInConnectorOne;
    public GameObject fromMainMenuDoor;
    // true when waiting for a response from the server (i.e. during a push in)
    public bool waitingForResponse;

    // once this is true, we don't need the entry animation layer anymore
    bool shouldRemoveEntryAnimationLayer;

    // this is true once the entry animation ends
    bool entryAnimationFinished;

    // localized sprites
    private TMPro.TextMeshPro locNewLevels;
    private TMPro.TextMeshPro locComingSoon;
    private SpriteRenderer ccbLeftTransitionSprite;

    public Button backButton;

    private SpriteRenderer cheeseSprite;

    private bool deleteResourcesOnExit;

    // vertical offset applied to the pager and clouds in HD mode
    private static float upSlide;

    public SpriteRenderer entryConnectorRenderer;

    /// <summary>
    /// Runs before Start, so upSlide and transitionFromMainMenu are set before SetupPages and the
    /// cloud offset read them.
    /// </summary>
    void Awake() {
        transitionFromMainMenu = UIController.shared.transitioningFromMainMenu;
         
        if (Device.HD_MODE) {
            upSlide = 0.05f;
        } else {
            //if not in HD mode, upSlide is 0 or no change
            upSlide = 0f;
        }
    }

    void Start() {
        cloudSpriteRenderers = new SpriteRenderer[clouds.Length];
        for (int i = 0; i < clouds.Length; i++) {
            cloudSpriteRenderers[i] = clouds[i].GetComponent<SpriteRenderer>();
        }
        // One speed per cloud by index; Update reads cloudSpeeds[i] for every cloud, so clouds
        // must not hold more than these six entries.
        cloudSpeeds = new float[] { 0.16f, 0.2f, 0.18f, 0.16f, 0.18f, 0.16f };

        SetupPages();

        // Places the title near the top edge: half the screen height, minus a 0.5 margin, half the
        // label height and a further 0.125.
        titleLabel.transform.position = new Vector3(0, Device.orthoScreenHeight * 0.5f - 0.5f - titleLabel.bounds.size.y * 0.5f - 0.125f, -4);

        // Raises each cloud by the same upSlide the pager is lowered by in SetupPages, 0.05 in HD
        // mode and 0 otherwise.
        foreach (GameObject cloud in clouds) {
            Vector3 cloudPos = cloud.transform.localPosition;
            cloudPos.y += upSlide;
            cloud.transform.localPosition = cloudPos;
        }

        TTEventManager.OnAndroidBackButtonPressedWithNoPopUp += OnAndroidBackButtonPressed;
    }

    public void OnAndroidBackButtonPressed() {
        if (_touchEnabled) {
            BackButtonPressed();
        }
    }

    /// <summary>
    /// Called while the pager moves. ratio is how far the center page has moved off center; the
    /// lamp and timeline turn off once it passes 0.075 and back on when it returns to exactly 0.
    /// </summary>
    public override void CenterPageUpdatedWithRatio(TTPage centerPage, float ratio) {
        // if the center page changed, we need to reset the label state
        if (centerPage != currentCenterPage) {
            titleLabel.gameObject.SetActive(false);
            if (currentCenterPage != null) {
                currentCenterPage.PlayLampExitAnimation();
                currentCenterPage.PlayExitTimeline();
            }
        } else {
            titleLabel.gameObject.SetActive(true);
            // don't activate lamp ON if this is the first page (kitchen) and we want to swipe back
            // or if this is the last page (empty page) and we want to swipe back
            if (Mathf.Abs(ratio) >= 0.075f) {
                bool ignoreLamp = false;
                // Index 1 is the first real room and Count - 2 the last page before the right
                // filler, so swiping outward past them only bounces back and keeps the lamp lit.
                if ((currentCenterPage.pageIndex == 1 && ratio < 0) ||
                    (currentCenterPage.pageIndex == pagerControl.pages.Count - 2 && ratio > 0)) {
                    ignoreLamp = true;
                }

                if (!ignoreLamp) {
                    currentCenterPage.PlayLampExitAnimation();
                    currentCenterPage.PlayExitTimeline();
                }
            }
            else if (currentCenterPageRatio != 0 && ratio == 0) {
                currentCenterPage.PlayLampEnterAnimation();
                currentCenterPage.PlayEnterTimeline();
            }

            // title scale and alpha
            if (Mathf.Abs(ratio) <= 0.5f) {
                // Title fades linearly to nothing at half a page of travel: ratio 0.25 gives alpha
                // 0.5, and 0.5 or more gives 0.
                float alpha = (0.5f - Mathf.Abs(ratio)) / 0.5f;
                titleLabel.color = new Color(1, 1, 1, alpha);
            }
            else {
                titleLabel.color = new Color(1, 1, 1, 0);
            }

        }

        currentCenterPageRatio = ratio;
    }

    /// <summary>
    /// A page may have been unlocked while the unlock was still waiting to be shown, so the unlock
    /// animation is played here once that page lands in the center.
    /// </summary>
    public override void CenterPageGotInPlace(TTPage aCenterPage, bool withBounce) {
        if (!(aCenterPage is SetPage)) {
            Debug.LogError("SetsLayer - CenterPageUpdatedWithRatio called with ! (aCenterPage is SetPage)");
            return;
        }

        SetPage setPage = (SetPage)aCenterPage;

        // only play animations if page changed
        if (setPage != currentCenterPage) {
            setPage.PlayLampEnterAnimation();
            setPage.PlayEnterTimeline();

            // set currentPage
            currentPage = setPage.pageIndex;

            currentCenterPage = setPage;

            // for a lockable level, we might've waited after completing a Push In or a Swipe to give time
            // to the animations to finish. Play the unlock animation now.
            if (currentCenterPage.locked && currentCenterPage.representsSet != null) {
                TTGameData gameData = UIController.shared.dataCenter.gameData;
                SetUnlockStatus usSt = gameData.GetSetUnlockStatus(currentCenterPage.representsSet);
                if (usSt.isUnlocked) {
                    currentCenterPage.AnimateUnlock();
                    UIController.shared.dataCenter.UnlockDisplayedForSet(currentCenterPage.representsSet);
                }
            }

            SwitchToTitleLabel(currentCenterPage.titleString);

        }
        else {
            setPage.PlayLampEnterAnimation();
            setPage.PlayEnterTimeline();
        }


        // IMPORTANT: lamp needs to be indeed turned off only if landing/playing
        // on some other page. Look out if intermediary page state gets messed up
        // when scrolling fast!
        if (lampPage != null && setPage != lampPage) {
            lampPage.PlayLampExitAnimation();
            lampPage = null;
        }
        if (timelinePage != null && setPage != timelinePage) {
            timelinePage.PlayExitTimeline();
            timelinePage = null;
        }
    }

    public override void BounceAnimationStartedForPage(TTPage aCenterPageToBe) {
        // if the center page will change, we need to handle the lamp
        if (!(aCenterPageToBe is SetPage)) {
            Debug.LogError("SetsLayer - BounceAnimationStartedForPage called for non SetPage");
            return;
        }

        SetPage setPage = (SetPage)aCenterPageToBe;
        SpriteRenderer lampRenderer = setPage.lampRenderer;
        // Locked pages keep their lamp off; remembering the page lets CenterPageGotInPlace turn it
        // off again if the bounce lands elsewhere.
        if (!setPage.locked && lampRenderer != null) {
            // make is visible and animate it
            setPage.lamp.SetActive(true);
            lampRenderer.color = Color.white;
            setPage.PlayLampEnterAnimation();
            lampPage = setPage;
        }

        // time lines
        if (setPage.playsEnterExitTimeLines) {
            setPage.PlayEnterTimeline();
            timelinePage = setPage;
        }
    }

    private void SwitchToTitleLabel(string title) {
        titleLabel.text = title;
        titleLabel.gameObject.SetActive(true);

        // scale up label
        titleLabel.transform.localScale = Vector3.zero;

        titleLabel.color = Color.white;
        titleLabel.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
    }

    // sets current page after dealing with common tasks
    static float currentPage = 1;

    bool isExiting;
    /// <summary>
    /// isExiting stops a second back press, or a tap on a page, from starting another scene change.
    /// </summary>
    public void BackButtonPressed() {
        if (isExiting) {
            return;
        }
        isExiting = true;

        UIController.shared.BackToMainMenuScene(false);
    }

    void Update() {

        float dt = Time.deltaTime;
        // The * 0.5 below gives the half width. A cloud that drifts fully past the left edge
        // reappears just past the right edge.
        float screenWidth = Device.orthoScreenWidth;

        int numClouds = clouds.Length;
        for (int i = 0; i < numClouds; i++) {
            Vector3 pos = clouds[i].transform.localPosition;
            pos.x -= cloudSpeeds[i] * dt;
            if (pos.x + cloudSpriteRenderers[i].bounds.size.x * 0.5f < -screenWidth * 0.5f) {
                pos.x = screenWidth * 0.5f + cloudSpriteRenderers[i].bounds.size.x * 0.5f;
            }

            clouds[i].transform.localPosition = pos;
        }

    }

    /// <summary>
    /// Each added page sits 0.01 nearer the camera than the one before it, starting at -0.1, so
    /// overlapping pages always draw in a fixed order.
    /// </summary>
    private float currentPageZ = -0.1f;

    void AddPage(SetPage page, TTSet setToAdd) {

        page.Init(setToAdd);
        pagerControl.AddPage(page);

        if (setToAdd != null) {
            TTDataCenter dataCenter = UIController.shared.dataCenter;
            TTGameData gameData = dataCenter.gameData;

            SetUnlockStatus usSt = gameData.GetSetUnlockStatus(setToAdd);
            // A lockable set stays locked on screen until its unlock has been displayed, even
            // after it is unlocked in the data, so the unlock animation can still play.
            if (setToAdd.isLockable && (!usSt.isUnlocked || !dataCenter.IsUnlockDisplayedForSet(setToAdd))) {
                page.AddLockWithNumRequiredCheese(usSt.cheeseNeeded);
            } else {
                page.SetupUnlocked();
            }
        }

        // Nail the positions down on the z axis
        Vector3 pos = page.transform.localPosition;
        pos.z = currentPageZ;
        page.transform.localPosition = pos;
        currentPageZ -= 0.01f;
    }

    IEnumerator UnlockPage(SetPage page, float delay) {
        yield return new WaitForSeconds(delay);
        if (page != null) {
            if (page.lamp != null && page.lampRenderer != null) {
                page.lampRenderer.color = Color.white;
                page.lamp.SetActive(true);
            }
            page.AnimateUnlock();
            UIController.shared.dataCenter.UnlockDisplayedForSet(page.representsSet);
        }
    }

    void UnlockStatusChanged() {
        
        TTGameData gameData = UIController.shared.dataCenter.gameData;
        if (currentCenterPage != null) {
            TTSet set = currentCenterPage.representsSet;
            if (set != null) {
                SetUnlockStatus usSt = gameData.GetSetUnlockStatus(set);
                if (usSt.isUnlocked) {
                    StartCoroutine(UnlockPage(currentCenterPage, 0.25f));
                }
            }
        }
    }

    private void IAPPurchased(IAPItem item) {
        UnlockStatusChanged();
    }

    private bool didSetup;
    // Setup everything
    void SetupPages() {

        if (didSetup) {
            return;
        }
        didSetup = true;

        // reads game state
        TTGameData gameData = UIController.shared.dataCenter.gameData;

        // cheese label
        CheeseInfo cheeseInfo = gameData.CheeseInfoForCasualPlusPuzzleMode();
        cheeseCountLabel.text = cheeseInfo.obtainedCheeses.ToString() + Utils.WrapInTTOrangeColorTag("/") + cheeseInfo.totalCheeses.ToString();

        // pages
        pagerControl.Init();

        Vector2 screenSize = Device.orthoScreenSize;

        // Move set layer down a bit to avoid the title for HD iPads and SD iPads pre iOS 7
        pagerControl.bounceEnabled = true;
        pagerControl.pagerControlDelegate = this;
        pagerControl.pager.transform.position = new Vector3(0, 0.2f - upSlide - (screenSize.y * 0.5f), -0.5f);
        if (Device.IsIPhoneX()) {
            var dPosition = pagerControl.pager.transform.localPosition;
            dPosition.y = -2.79f;
            pagerControl.pager.transform.localPosition = dPosition;
        }

        // read pages
        TTSetLevelData setLevelData = UIController.shared.setLevelData;

        // build dynamic set page with pager
        AddPage(emptyPage, null);

        AddPage(kitchenPage, setLevelData.GetSetWithSetID(TTSetID.TTSetIDKitchen));
        AddPage(livingRoomPage, setLevelData.GetSetWithSetID(TTSetID.TTSetIDLivingRoom));
        AddPage(fitnessPage, setLevelData.GetSetWithSetID(TTSetID.TTSetIDFitnessRoom));
        AddPage(garagePage, setLevelData.GetSetWithSetID(TTSetID.TTSetIDGarage));
        AddPage(gameRoomPage, setLevelData.GetSetWithSetID(TTSetID.TTSetIDGameRoom));

        AddPage(comingSoonPage, null);

        AddPage(emptyRightPage, null);

        // Limits travel to 0.75 of a page into the filler pages at either end, so the pager can
        // never rest centered on emptyPage or emptyRightPage.
        pagerControl.SetMinMaxPage(0.75f, pagerControl.pages.Count - 1 - 0.75f);

        if (UIController.shared.animateSetLayerToNextSet) {
            animateToPage = true;
            // Goes to the page after the one last viewed; touch comes back on after 0.25 s through
            // PagerAnimationFinished.
            animateToPageNumber = currentPage + 1;
            Invoke("PagerAnimationFinished", 0.25f);
        }

        if (transitionFromMainMenu) {

            // Coming from the main menu the pager starts on the empty page with touch off;
            // StartSlideInTransition turns both back on once the door scale finishes.
            pagerControl.temporaryDisable = true;
            SetTouchEnabled(false);

            // position pager at emptyPage
            pagerControl.ForceSetCurrentPage(0);

            // fade everything in
            fromMainMenuFadeInFloor.color = new Color(1, 1, 1, 0);
            fromMainMenuFadeInFloor.DOFade(1, 0.75f);
            fromMainMenuFadeInConnectorOne.color = new Color(1, 1, 1, 0);
            fromMainMenuFadeInConnectorOne.DOFade(1, 0.75f);

            // scale in floor
            fromMainMenuFadeInFloor.transform.localScale = new Vector3(10, 10, 1);
            fromMainMenuFadeInFloor.transform.DOScale(1, 0.65f);

            // scale in door
            fromMainMenuDoor.transform.localScale = new Vector3(20, 20, 1);
            fromMainMenuDoor.transform.DOScale(1, 0.75f).OnComplete(TransitionInFinished);

            // hide back button
            backButton.gameObject.SetActive(false);

            // hide connector
            entryConnectorRenderer.gameObject.SetActive(false);

            // play sounds
            TTAudioManager sharedAudioManager = UIController.shared.audioManager;
            sharedAudioManager.PlayOneShotSFX(sharedAudioManager.setsLayerSwoosh, 1);
        } else {

            // reset pager to previously known position
            pagerControl.currentPage = currentPage;

            if (animateToPage) {

                SetTouchEnabled(false);

                // animation overgoing
                Invoke("AnimateToPage", 0.5f);
            }
        }

        // end
        UIController.shared.animateSetLayerToNextSet = false;

        // event setup
        EasyTouch.On_TouchStart += On_TouchStart;
        EasyTouch.On_TouchDown += On_TouchDown;
        EasyTouch.On_TouchUp += On_TouchUp;
        EasyTouch.On_Cancel += On_TouchCancel;

        // we borrow this event from the unlock popup, just to update the unlock setlayer if necessary after purchase
        TTEventManager.OnIAPPurchaseComplete += IAPPurchased;
    }

    void AnimateToPage() {
        pagerControl.AnimateToPage(animateToPageNumber);
    }

    void TransitionInFinished() {
        if (transitionFromMainMenu) {
            Invoke("StartSlideInTransition", 0.01f);
        } else {
            CanShowPopUp();
        }
    }

    /// <summary>
    /// Moves to the kitchen and sets currentPage to 1 so the stored page matches where the pager is
    /// heading.
    /// </summary>
    void StartSlideInTransition() {

        // enable dynamics
        pagerControl.temporaryDisable = false;

        // bring pager to kitchen
        pagerControl.AnimateToPage(1);
        currentPage = 1;
        PagerAnimationFinished();

        // show back button
        backButton.gameObject.SetActive(true);
        // initialize it on screen (it can't receive events during fade in)
        backButton.enabled = false;
        SpriteRenderer backButtonRenderer = backButton.GetComponent<SpriteRenderer>();
        backButtonRenderer.color = new Color(1, 1, 1, 0);
        // The back button takes no events until its fade finishes; news popups are allowed only
        // after that.
        backButtonRenderer.DOFade(1, 0.5f).OnComplete(() => {
            backButton.enabled = true;
            CanShowPopUp();
        });

        // connector will be activated once entryConnector is hit so that we don't see the entry connector when the set layer is slid
        entryConnectorRenderer.gameObject.SetActive(true);
    }
    
    
    void CanShowPopUp() {
        NewsManager.shared.CanShowNews();
    }


    void PagerAnimationFinished() {
        SetTouchEnabled(true);
    }

    void OnDestroy() {
        // event removal
        EasyTouch.On_TouchStart -= On_TouchStart;
        EasyTouch.On_TouchDown -= On_TouchDown;
        EasyTouch.On_TouchUp -= On_TouchUp;
        EasyTouch.On_Cancel -= On_TouchCancel;
        TTEventManager.OnAndroidBackButtonPressedWithNoPopUp -= OnAndroidBackButtonPressed;
        TTEventManager.OnIAPPurchaseComplete -= IAPPurchased;
    }


    // GESTURES (touches)************************************************
    private void UserTappedOnPage(SetPage page) {
        if (page.representsSet != null) {
            if (page.locked) {
                UIController.shared.popUpManager.ShowPurchaseUnlockPopUpForSet(null, page.representsSet);
            } else if (!isExiting) {
                isExiting = true;
                UIController.shared.SwitchToSelectLevelForSet(page.representsSet);
            }
        }
    }

    void On_TouchStart(Gesture gesture) {

        if (!_touchEnabled) {
            return;
        }

        touchBeginPoint = gesture.GetTouchToWorldPoint(0);

        pagerControl.On_TouchStart(gesture);

        viablePress = false;

        // A press counts as a tap only if it starts on the center page's touch sprite and that
        // page stands for a set; filler pages never qualify.
        if (currentCenterPage != null && currentCenterPage.touchSprite != null && currentCenterPage.representsSet != null) {
            if (gesture.pickedObject != null &&
                currentCenterPage.GesturePicksPage(gesture.pickedObject)) {

                viablePress = true;
            }
        }
    }

    void On_TouchDown(Gesture gesture) {

        if (!_touchEnabled) {
            return;
        }

        if (viablePress) {
            Vector3 currentTouchPoint = gesture.GetTouchToWorldPoint(0);
            // Moving farther than the allowed distance turns the press into a swipe, and from then
            // on the pager takes the movement.
            if ((currentTouchPoint - touchBeginPoint).sqrMagnitude > Constants.setsLayerMaxViableTouchDistanceSq) {
                viablePress = false;
            }
        }

        if (!viablePress) {
            pagerControl.On_TouchDown(gesture);
        }
    }

    void On_TouchUp(Gesture gesture) {

        if (!_touchEnabled) {
            return;
        }

        pagerControl.On_TouchUp(gesture);

        if (viablePress) {
            viablePress = false;
            UserTappedOnPage(currentCenterPage);
        }
    }

    void On_TouchCancel(Gesture gesture) {
        pagerControl.On_TouchCancel(gesture);
        viablePress = false;
    }
}
