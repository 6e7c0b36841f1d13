/*
 * Counts gameplay events, turns the counts into achievement progress and completions, and sends
 * leaderboard scores, using a submitter created in Start and a locally saved store. Start loads
 * the store, creates and authenticates the submitter, fills the in-memory counters from the store
 * after applying any legacy data, and subscribes to the quit, player-change and submit-success
 * events. Each Did... notifier adds one to its counter and writes the new value to the store. At
 * fixed multiples it reports progress, and at the exact target it reports completion. Completion
 * is stored as a percentage: 100 once sent, 200 once the submitter reports success.
 */
using RenleDex;
using UnityEngine;
using System;
using System.Collections.Generic;


public class AchievementManager : MonoBehaviour 
{
    public AchievementStore achievementStore;
    public AchievementSubmitter submitter;
    public GameObject KTPrefab;
    KTGameCenter ktGameCenter;

    /// <summary>
    /// Preference key that records whether authentication has been tried at least once; Start reads
    /// it to decide whether to authenticate silently.
    /// </summary>
    private string kDidTryAuthenticateOnce = "v2_kDidTryAuthenticateOnce";

    /// <summary>
    /// In-memory copies of the store's counters. GetInitialValues loads them, and each notifier
    /// writes its new value back at once, so the two stay equal.
    /// </summary>
    private int numCheeseCollected;
    private int numJumps;
    private int numPortalUses;
    private int numHelmetCatDestroy;
    private int numTrapHits;
    private int numCatHits;
    private int numElectricHits;
    private int numDirectionChanges;
    /// <summary>
    /// Counts RetrySendingAchievements runs. It is never saved, so the cap applies to each
    /// instance.
    /// </summary>
    private int numRetries;

    /// <summary>
    /// Starts at MinValue, so the first throttled save request always goes through.
    /// </summary>
    DateTime lastSaveTime = DateTime.MinValue;

    public KTGameCenter GetKTGameCenter()
    {
        return ktGameCenter;
    }

    /// <summary>
    /// Handler for player changes. It resends pending completions only when the submitter reports
    /// an authenticated player.
    /// </summary>
    private void OnGCPlayerChanged()
    {
        bool didAuth = submitter.IsAuthenticated();
        if(didAuth){
            RetrySendingAchievements();
        }
        Utils.TTLog(TTConfig.DEBUG_ACHIEVEMENTS ,  "OnGCPlayerChanged: " + didAuth);
    }
    
    void Start() 
    {
        // load the local data
        achievementStore = new AchievementStore();
        achievementStore.Init();

        // setup the game center
        submitter = new GooglePlaySubmitter();

        if(submitter == null){
            Debug.LogWarning("No AchievementSubmitter found");
            return;
        }

        submitter.Init();
        GetInitialValues();

        // something wants us to save - so we save!
        TTEventManager.OnAppMightQuit += OnAppMightQuit;
        TTEventManager.OnGCPlayerDidChange += OnGCPlayerChanged;
        TTEventManager.OnAchievementSubmitSuccess += OnAchievementSubmitSuccess;

        // On first launch the flag is false, so authentication is not silent. Every later launch
        // authenticates silently, because the flag is written after the call whatever its outcome.
        bool triedToAuthOnce = LocalSaveManager.GetBool(kDidTryAuthenticateOnce,false);
        bool shouldSilentlyAuthenticate = triedToAuthOnce;
        submitter.Authenticate(shouldSilentlyAuthenticate);

        LocalSaveManager.SetBool(kDidTryAuthenticateOnce,true);
    }

    /// <summary>
    /// Any legacy values the data center returns overwrite the store's counts first, so the fields
    /// loaded below include them. This must run after achievementStore.Init.
    /// </summary>
    public void GetInitialValues()
    {
        // udpate from legacy data first if legacy data is found to be new
        TTUpdateFromLegacy.LegacyData legacyData = UIController.shared.dataCenter.ShouldUpdateFromLegacyData();
        if(legacyData != null){
            achievementStore.SetCount(TTAch.kTTACheeseCountKey , legacyData.cheeseCount);
            achievementStore.SetCount(TTAch.kTTAJumpCountKey , legacyData.jumpCount);
            achievementStore.SetCount(TTAch.kTTAPortalCountKey , legacyData.portalCount);
            achievementStore.SetCount(TTAch.kTTAHelmetDestroyedCatCountKey , legacyData.helmetDestroyCatCount);
            achievementStore.SetCount(TTAch.kTTATrapHitCountKey , legacyData.trapHitCount);
            achievementStore.SetCount(TTAch.kTTACatHitCountKey , legacyData.catHitCount);
            achievementStore.SetCount(TTAch.kTTAElectricWireHitCountKey , legacyData.electricWireHitCount);
            achievementStore.SetCount(TTAch.kTTADirectionChangesCountKey , legacyData.directionChangesCount);
        }

        //ok - load the data
        numCheeseCollected = achievementStore.GetCount(TTAch.kTTACheeseCountKey);
        numJumps = achievementStore.GetCount(TTAch.kTTAJumpCountKey);
        numPortalUses = achievementStore.GetCount(TTAch.kTTAPortalCountKey);
        numHelmetCatDestroy = achievementStore.GetCount(TTAch.kTTAHelmetDestroyedCatCountKey);
        numTrapHits = achievementStore.GetCount(TTAch.kTTATrapHitCountKey);
        numCatHits = achievementStore.GetCount(TTAch.kTTACatHitCountKey);
        numElectricHits = achievementStore.GetCount(TTAch.kTTAElectricWireHitCountKey);
        numDirectionChanges = achievementStore.GetCount(TTAch.kTTADirectionChangesCountKey);
    }

    void OnDestroy()
    {
        // something wants us to save - so we save!
        TTEventManager.OnAppMightQuit -= OnAppMightQuit;
        TTEventManager.OnGCPlayerDidChange -= OnGCPlayerChanged;
        TTEventManager.OnAchievementSubmitSuccess -= OnAchievementSubmitSuccess;
    }
    
    /// <summary>
    /// Uses the same one-second throttle as CanSave. For example, after a save at t, a request at
    /// t+0.5s is dropped and one at t+1.2s runs.
    /// </summary>
    void OnAppMightQuit()
    {
        if((DateTime.UtcNow - lastSaveTime).TotalSeconds > 1){
            Save();
        }
    }

    public void CanSave()
    {
        if((DateTime.UtcNow - lastSaveTime).TotalSeconds > 1){
            Save();
        }
    }

    void Save()
    {   
        // lastSaveTime moves forward only when a store exists, so a missing store never blocks
        // later saves.
        if(achievementStore != null){
            lastSaveTime = DateTime.UtcNow;
            achievementStore.Save();
        }
    }
    
    /*
        GAMECENTER FUNCTIONS 
    */
    public void ShowLeaderboards()
    {
        submitter.ShowLeaderboards();
    }

    public void ShowAchievements()
    {
        submitter.ShowAchievements();
    }

    public void ShowGameCenter()
    {
        submitter.ShowGameCenter();   
    }

    /// <summary>
    /// Picks the leaderboard from the set and from whether the mode is Puzzle. A set with no case
    /// leaves lead null, and then neither the set score nor the total score is sent.
    /// </summary>
    public void DidMakeNewScore(int scoreForSet , TTSet forSet , GameMode gameMode , int totalScore)
    {
        string lead = null;
        switch(forSet.setID){
            case TTSetID.TTSetIDKitchen:
                if(gameMode == GameMode.Puzzle){
                    lead = TTAch.LEAD_KITCHEN__PUZZLE_MODE;
                }else{
                    lead = TTAch.LEAD_KITCHEN;
                }
                break;
            case TTSetID.TTSetIDLivingRoom:
                if(gameMode == GameMode.Puzzle){
                    lead = TTAch.LEAD_LIVING_ROOM__PUZZLE_MODE;
                }else{
                    lead = TTAch.LEAD_LIVING_ROOM;
                }
                break;
            case TTSetID.TTSetIDGameRoom:
                if(gameMode == GameMode.Puzzle){
                    lead = TTAch.LEAD_GAME_ROOM__PUZZLE_MODE;
                }else{
                    lead = TTAch.LEAD_GAME_ROOM;
                }
                break;
            case TTSetID.TTSetIDGarage:
                if(gameMode == GameMode.Puzzle){
                    lead = TTAch.LEAD_GARAGE__PUZZLE_MODE;
                }else{
                    lead = TTAch.LEAD_GARAGE;
                }
                break;
            case TTSetID.TTSetIDFitnessRoom:
                if(gameMode == GameMode.Puzzle){
                    lead = TTAch.LEAD_FITNESS_ROOM__PUZZLE_MODE;
                }else{
                    lead = TTAch.LEAD_FITNESS_ROOM;
                }
                break;
            default: break;
        }

        if(lead != null){
            submitter.SubmitScore(lead , scoreForSet);
            submitter.SubmitScore(TTAch.LEAD_TOTAL_SCORE , totalScore);
        }
    }

    public void DidMakeTotalCheeseCountScore(int score)
    {
        submitter.SubmitScore(TTAch.LEAD_CHEESE_STASH , score);
    }

    /// <summary>
    /// Marks a confirmed achievement with 200, above the 100 written on submit, so the &gt; 100
    /// test in DidCompleteAchievement can tell a confirmed completion from one that was only sent.
    /// </summary>
    void OnAchievementSubmitSuccess(string achievementId)
    {
        achievementStore.SetAchievementCompletionPercentage(achievementId , 200);
    }

    public void DidCompleteAchievement(string achievementKey)
    {
        if(achievementKey == null){
            return;
        }
        if(submitter == null || achievementStore == null){
            return;
        }
        // Only a confirmed value (above 100) prevents a resubmit. An achievement stored as 100 by
        // an earlier call is sent again.
        if(achievementStore.GetAchievementCompletionPercentage(achievementKey) > 100){ // already completed
            return;
        }
        submitter.SubmitAchievementComplete(achievementKey);
        achievementStore.SetAchievementCompletionPercentage(achievementKey , 100);
    }

    /// <summary>
    /// A percentage of 100 or more always triggers completion, even when incremental progress is
    /// off. Below 100, nothing is sent unless TTConfig.supportsIncrementalAchievements is true.
    /// </summary>
    public void UpdateAchievementProgress(string achievementKey , int percentage)
    {
        if(percentage >= 100){
            DidCompleteAchievement(achievementKey);
        }

        // not required right now because we aren't using incremental achievements right now
        if(TTConfig.supportsIncrementalAchievements == false){
            return;
        }

        if(submitter == null || achievementStore == null){
            return;
        }
        // Progress only moves forward: a stored 40 blocks a new 40 or 30 but lets 42 through.
        if(achievementStore.GetAchievementCompletionPercentage(achievementKey) >= percentage){
            // already completed
            return;
        }
        submitter.SubmitAchievementProgress(achievementKey , percentage);
        achievementStore.SetAchievementCompletionPercentage(achievementKey , percentage);
    }

    void RetrySendingAchievements()
    {
        if(submitter == null || achievementStore == null){
            return;
        }
        if(submitter.IsAuthenticated() == false){
            return;
        }
        // Allows six runs in all (numRetries 0 through 5). After that, player changes resend
        // nothing.
        if(numRetries > 5){
            return;
        }
        numRetries++;

        // Resubmits each id the store lists. Their stored percentage changes only when a success
        // event arrives.
        List<string> achievements = achievementStore.GetCompletedButUnsentAchievements();
        if(achievements != null){
            foreach(string achId in achievements){
                submitter.SubmitAchievementComplete(achId);
            }
        }
    }

    /// <summary>
    /// Sets with no case award nothing.
    /// </summary>
    public void GoldenFinishForSet(TTSet forSet)
    {
        switch(forSet.setID){
            case TTSetID.TTSetIDKitchen:
                DidCompleteAchievement(TTAch.ACH_GOLDEN_KITCHEN);   
                break;
            case TTSetID.TTSetIDLivingRoom:
                DidCompleteAchievement(TTAch.ACH_GOLDEN_LIVING_ROOM);
                break;
            case TTSetID.TTSetIDFitnessRoom:
                DidCompleteAchievement(TTAch.ACH_GOLDEN_FITNESS_ROOM);
                break;
            case TTSetID.TTSetIDGarage:
                DidCompleteAchievement(TTAch.ACH_GOLDEN_GARAGE);
                break;
            case TTSetID.TTSetIDGameRoom:
                DidCompleteAchievement(TTAch.ACH_GOLDEN_GAME_ROOM);
                break;
        }
    }
    /*
        ACHIEVEMENT NOTIFY FUNCTIONS
    */
    public void DidCollectCheese()
    {
        if(achievementStore == null || submitter == null){
            return;
        }
        numCheeseCollected++;
        achievementStore.SetCount(TTAch.kTTACheeseCountKey, numCheeseCollected);

        // Progress uses integer maths evaluated left to right: at 48 cheese, 100*48/50 = 4800/50 =
        // 96. Odd counts are skipped, so 96 is the highest progress reported before completion.
        if(numCheeseCollected < 50){
            if(numCheeseCollected % 2 == 0){ // load less often as this function is called too often
                UpdateAchievementProgress(TTAch.ACH_CHEESE_LOVER , 100 * numCheeseCollected/50);
            }
        }else if(numCheeseCollected == 50){
            DidCompleteAchievement(TTAch.ACH_CHEESE_LOVER);
        }

        // The three cheese tiers are checked independently on every call, so one call can report
        // to several of them.
        if(numCheeseCollected < 250){
            if(numCheeseCollected % 5 == 0){
                UpdateAchievementProgress(TTAch.ACH_CHEESE_PARTY , 100 * numCheeseCollected/250);
            }
        }else if(numCheeseCollected == 250){
            DidCompleteAchievement(TTAch.ACH_CHEESE_PARTY);
        }
        
        // At 990 cheese the progress is 100*990/1000 = 99.
        if(numCheeseCollected < 1000){
            if(numCheeseCollected % 10 == 0){
                UpdateAchievementProgress(TTAch.ACH_CHEESEMONGER , 100 * numCheeseCollected/1000);
            }
        }else if(numCheeseCollected == 1000){
            DidCompleteAchievement(TTAch.ACH_CHEESEMONGER);
        }
    }

    public void DidJump()
    {
        if(achievementStore == null || submitter == null){
            return;
        }
        numJumps++;
        achievementStore.SetCount(TTAch.kTTAJumpCountKey , numJumps);

        // Multiplying before dividing keeps small counts from truncating to 0. At 980 jumps,
        // 980*100/1000 = 98.
        if(numJumps < 1000){
            if(numJumps % 20 == 0){ // load less often as this function is called too often
                UpdateAchievementProgress(TTAch.ACH_JUMPER , numJumps*100/1000);
            }
        }else if(numJumps == 1000){
            DidCompleteAchievement(TTAch.ACH_JUMPER);
        }
    }
    
    public void DidUsePortal()
    {
        if(achievementStore == null || submitter == null){
            return;
        }
        numPortalUses++;
        achievementStore.SetCount(TTAch.kTTAPortalCountKey , numPortalUses);

        // At 195 portal uses the progress is 195*100/200 = 97.
        if(numPortalUses < 200){
            if(numPortalUses % 5 == 0){
                UpdateAchievementProgress(TTAch.ACH_BEAM_ME_UP_SCOTTY, numPortalUses*100/200);
            }
        }else if(numPortalUses == 200){
            DidCompleteAchievement(TTAch.ACH_BEAM_ME_UP_SCOTTY);
        }
    }
    
    public void DidHelmetDestroyCat()
    {
        if(achievementStore == null || submitter == null){
            return;
        }
        numHelmetCatDestroy++;
        achievementStore.SetCount(TTAch.kTTAHelmetDestroyedCatCountKey, numHelmetCatDestroy);

        // The first helmet destroy completes one achievement outright and also counts toward the
        // ten-destroy one.
        if(numHelmetCatDestroy == 1){
            DidCompleteAchievement(TTAch.ACH_PAYBACK);
        }

        // Nothing is skipped here: every destroy below ten reports progress, so 3 gives 30.
        if(numHelmetCatDestroy < 10){
            UpdateAchievementProgress(TTAch.ACH_TERMINATOR, numHelmetCatDestroy*100/10);
        }else if(numHelmetCatDestroy == 10){
            DidCompleteAchievement(TTAch.ACH_TERMINATOR);
        }
    }

    public void DidHitTrap()
    {
        if(achievementStore == null || submitter == null){
            return;
        }
        numTrapHits++;
        achievementStore.SetCount(TTAch.kTTATrapHitCountKey, numTrapHits);

        // At 245 trap hits the progress is 245*100/250 = 98.
        if(numTrapHits < 250){
            if(numTrapHits % 5 == 0){
                UpdateAchievementProgress(TTAch.ACH_CLUMSY , numTrapHits*100/250);
            }
        }else if(numTrapHits == 250){
            DidCompleteAchievement(TTAch.ACH_CLUMSY);
        }
    }

    public void DidHitCat()
    {
        if(achievementStore == null || submitter == null){
            return;
        }
        numCatHits++;
        achievementStore.SetCount(TTAch.kTTACatHitCountKey, numCatHits);

        // The target is 100, so the percentage equals the hit count. Only even counts are
        // reported.
        if(numCatHits < 100){
            if(numCatHits % 2 == 0){
                UpdateAchievementProgress(TTAch.ACH_DUMMY_BOTS, numCatHits*100/100);
            }
        }else if(numCatHits == 100){
            DidCompleteAchievement(TTAch.ACH_DUMMY_BOTS);
        }
    }

    public void DidHitElectricWire()
    {
        if(achievementStore == null || submitter == null){
            return;
        }
        numElectricHits++;
        achievementStore.SetCount(TTAch.kTTAElectricWireHitCountKey, numElectricHits);

        // Odd counts are skipped, so 48 hits, giving 96, is the last progress reported before
        // completion.
        if(numElectricHits < 50){
            if(numElectricHits % 2 == 0){
                UpdateAchievementProgress(TTAch.ACH_JUST_A_SPARK, numElectricHits*100/50);
            }
        }else if(numElectricHits == 50){
            DidCompleteAchievement(TTAch.ACH_JUST_A_SPARK);
        }
    }

    public void DidChangeDirection()
    {
        if(achievementStore == null || submitter == null){
            return;
        }
        numDirectionChanges++;
        achievementStore.SetCount(TTAch.kTTADirectionChangesCountKey, numDirectionChanges);

        // At 190 direction changes the progress is 190*100/200 = 95.
        if(numDirectionChanges < 200){
            if(numDirectionChanges % 10 == 0){
                UpdateAchievementProgress(TTAch.ACH_HEAD_RUSH , numDirectionChanges*100/200);
            }
        }else if(numDirectionChanges == 200){
            DidCompleteAchievement(TTAch.ACH_HEAD_RUSH);
        }
    }
}
