/*
 * Unity component that owns the game's settings, helmet counts, purchase flags and TTGameData
 * progress, persisting them through LocalSaveManager. Awake runs Init once per process, guarded by
 * a static flag. Init takes one of three start paths: import a legacy save file, write first-run
 * defaults, or load saved progress. It then caches mode, music and sound, and creates the
 * CloudSyncManager. Setters write PlayerPrefs and raise TTEventManager events, and some flush with
 * Sync at once. Progress is saved on the app-quit event and through the throttled CanSave, and is
 * pushed to the cloud when cloud sync is enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using RenleDex;

public class TTDataCenter : MonoBehaviour
{
    public TTGameData gameData;

    CloudSyncManager cloudSyncManager;

    const int undeterminedUser = 0;
    const int oldUser = 1;
    const int newUser = 2;

    GameMode _gameMode = GameMode.Casual;
    public GameMode gameMode
    {
        get
        {
            return _gameMode;
        }
    }

    bool _soundOn;
    public bool soundOn
    {
        get
        {
            return _soundOn;
        }
    }

    bool _musicOn;
    public bool musicOn
    {
        get
        {
            return _musicOn;
        }
    }

    public int numGamesWithoutTurbo;

    /// <summary>
    /// The flag is static, so it is shared by all instances. Once it is set, a later Awake returns
    /// before Init and before subscribing to OnAppMightQuit.
    /// </summary>
    public static bool isInstanceInitialized;

    /// <summary>
    /// Requires both the saved user toggle and the build-time config flag; the toggle reads false
    /// if it was never stored.
    /// </summary>
    public bool cloudEnabled
    {
        get
        {
            return LocalSaveManager.GetBool(GDConstants.kCloudEnabledKey, false) && TTConfig.ICLOUD_ENABLED;
        }
    }

    public void CheckCloudData()
    {
        if (isInstanceInitialized && cloudSyncManager != null)
        {
            cloudSyncManager.CheckCloudPull();
        }
    }

    public int numHelmets
    {
        get
        {
            return LocalSaveManager.GetInt(GDConstants.kNumHelmetsKey, 0);
        }
    }

    public bool infiniteHelmets
    {
        get
        {
            return LocalSaveManager.GetBool(GDConstants.kInfiniteHelmetsKey);
        }
    }

    public bool hasLegacyIOSAdRemovalEntitlement
    {
        get
        {
            return (gameData != null && gameData.GetPaidIOSUserEntitlements() == 2);
        }
    }

    public bool noAds
    {
        get
        {
            return LocalSaveManager.GetBool(GDConstants.kNoAdsKey);
        }
    }

    public bool didBuyChristmasPack
    {
        get
        {
            return LocalSaveManager.GetBool(GDConstants.kDidBuyChristmasPack);
        }
    }

    TTUpdateFromLegacy.LegacyData legacyData;

    void Awake()
    {
        if (isInstanceInitialized)
        {
            return;
        }

        Init();

        TTEventManager.OnAppMightQuit += AppMightQuit;
    }

    void OnDestroy()
    {
        TTEventManager.OnAppMightQuit -= AppMightQuit;
    }

    /// <summary>
    /// Returns the legacy data Init found, or null when there was none, it lacked sets data, or it
    /// had already been processed.
    /// </summary>
    public TTUpdateFromLegacy.LegacyData ShouldUpdateFromLegacyData()
    {
        return legacyData;
    }

    #region TTDataSetting

    void Init()
    {
        gameData = new TTGameData();
        var didInitializeFirstRun = LocalSaveManager.GetBool(GDConstants.kDataCenterDidInitializeFirstRunKey);

        bool didHandleLegacyDataBefore = false;
        try
        {
            // Any non-empty status string means the legacy check already ran. CheckForLegacyData
            // writes no_file_found, and the import below writes file_processed, so the file is
            // read again only until one of these is stored.
            didHandleLegacyDataBefore = !string.IsNullOrEmpty(LocalSaveManager.GetString(TTUpdateFromLegacy.legacyUpdateStatusKey));
            if (!didHandleLegacyDataBefore)
            {
                var updateFromLegacy = new TTUpdateFromLegacy();
                if (updateFromLegacy != null)
                {
                    legacyData = updateFromLegacy.CheckForLegacyData(null);
                    // Legacy data without sets data is discarded, so legacy settings alone never
                    // take the import path.
                    if (legacyData != null && legacyData.setsData == null)
                    {
                        legacyData = null;
                    }
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }

        // The legacy import overwrites the settings and also sets the first-run key, so the
        // first-run branch is never taken afterwards.
        if (legacyData != null)
        {
            //use legacy data

            Debug.Log(">>>>>> Did find legacy data");

            //settings, helmets
            LocalSaveManager.SetBool(GDConstants.kMusicKey, legacyData.musicOn);
            LocalSaveManager.SetBool(GDConstants.kSoundKey, legacyData.soundOn);
            LocalSaveManager.SetBool(GDConstants.kCloudEnabledKey, legacyData.cloudEnabled);
            LocalSaveManager.SetInt(GDConstants.kNumHelmetsKey, legacyData.numHelmets);

            if (legacyData.infiniteHelmets)
            {
                // Passing true skips Sync and the helmets event here; the Sync at the end of this
                // branch flushes the write.
                SetInfiniteHelmets(true, true);
            }

            if (legacyData.didReceivePresentHelmets)
            {
                LocalSaveManager.SetBool(GDConstants.kDidReceivePresentHelmetsKey, legacyData.didReceivePresentHelmets);
            }

            gameData.Init(legacyData.setsData);

            // Marks the file processed so later launches skip reading it.
            LocalSaveManager.SetString(TTUpdateFromLegacy.legacyUpdateStatusKey, TTUpdateFromLegacy.fileProcessed);

            LocalSaveManager.SetString(GDConstants.kCurrentGameModeKey, GameModeExt.ConvertToString(GameMode.Casual));

            LocalSaveManager.SetBool(GDConstants.kDataCenterDidInitializeFirstRunKey, true);

            LocalSaveManager.Sync();
        }
        else if (!didInitializeFirstRun)
        {
            // First-run defaults: music, sound and cloud on, and one helmet.
            Debug.Log(">>> Initializing");

            LocalSaveManager.SetBool(GDConstants.kMusicKey, true);
            LocalSaveManager.SetBool(GDConstants.kSoundKey, true);
            LocalSaveManager.SetBool(GDConstants.kCloudEnabledKey, true);
            LocalSaveManager.SetInt(GDConstants.kNumHelmetsKey, 1);

            gameData.Init(null);

            LocalSaveManager.SetString(GDConstants.kCurrentGameModeKey, GameModeExt.ConvertToString(GameMode.Casual));
            LocalSaveManager.SetBool(GDConstants.kDataCenterDidInitializeFirstRunKey, true);

            LocalSaveManager.Sync();
        }
        else
        {
            // GetDictionary returns null if progress was never saved or cannot be parsed;
            // gameData.Init then receives null, the same as on a first run.
            gameData.Init(LocalSaveManager.GetDictionary(GDConstants.kGameProgressDictionaryKey));
        }

        // Read after whichever branch ran, so the cached values reflect that branch's writes.
        _gameMode = GameModeExt.FromString(LocalSaveManager.GetString(GDConstants.kCurrentGameModeKey));
        _musicOn = LocalSaveManager.GetBool(GDConstants.kMusicKey);
        _soundOn = LocalSaveManager.GetBool(GDConstants.kSoundKey);

        // Set before the CloudSyncManager exists. CheckCloudData checks both, so it does nothing
        // until this point.
        isInstanceInitialized = true;

        // Just set this object, we're now using the Cloud System plugin
        cloudSyncManager = new CloudSyncManager();

        cloudSyncManager.Init(this);
    }

    public void SetGameMode(GameMode aGameMode)
    {
        if (_gameMode != aGameMode)
        {
            _gameMode = aGameMode;

            LocalSaveManager.SetString(GDConstants.kCurrentGameModeKey, GameModeExt.ConvertToString(_gameMode));

            TTEventManager.GameModeChanged();
        }
    }

    public void SetMusicOn(bool isMusicOn)
    {
        if (_musicOn != isMusicOn)
        {
            _musicOn = isMusicOn;

            LocalSaveManager.SetBool(GDConstants.kMusicKey, _musicOn);

            TTEventManager.MusicOnChanged();
        }
    }

    public void SetSoundOn(bool isSoundOn)
    {
        if (_soundOn != isSoundOn)
        {
            _soundOn = isSoundOn;

            LocalSaveManager.SetBool(GDConstants.kSoundKey, _soundOn);

            TTEventManager.SoundOnChanged();
        }
    }

    public void SetCloudEnabled(bool isCloudEnabled)
    {
        // Compares with cloudEnabled, which also needs the config flag. With the flag off, each
        // call with true writes the key, raises the event and flags a pull again.
        if (cloudEnabled != isCloudEnabled)
        {
            LocalSaveManager.SetBool(GDConstants.kCloudEnabledKey, isCloudEnabled);

            TTEventManager.CloudEnabledChanged();

            if (isCloudEnabled)
            {
                // Flag possible updates coming from the cloud
                SetUpdateToPull(true);
            }
        }
    }

    public void SetNumHelmets(int aNumHelmets)
    {
        // Compared before writing. Only an increase is flushed at once: 2 to 5 syncs now, while 5
        // to 4 waits for a later Sync. The event fires even when the value is unchanged.
        bool numHelmetsIncreased = aNumHelmets > numHelmets;

        LocalSaveManager.SetInt(GDConstants.kNumHelmetsKey, aNumHelmets);

        if (numHelmetsIncreased)
        {
            LocalSaveManager.Sync();
        }

        TTEventManager.NumHelmetsChanged();
    }

    public void SetInfiniteHelmets(bool anInfiniteHelmets, bool disableSyncAndEventSend = false)
    {
        LocalSaveManager.SetBool(GDConstants.kInfiniteHelmetsKey, anInfiniteHelmets);

        if (!disableSyncAndEventSend)
        {
            LocalSaveManager.Sync();

            TTEventManager.NumHelmetsChanged();
        }
    }

    public void SetDidBuyChristmasPack(bool didBuy)
    {
        LocalSaveManager.SetBool(GDConstants.kDidBuyChristmasPack, didBuy);
        LocalSaveManager.Sync();
    }

    public bool CanUseHelmet()
    {
        return numHelmets > 0 || infiniteHelmets;
    }

    /// <summary>
    /// With infinite helmets the count is left alone; Sync runs in both cases.
    /// </summary>
    public void DidUseHelmet()
    {
        if (!infiniteHelmets)
        {
            SetNumHelmets(numHelmets - 1);
        }

        LocalSaveManager.Sync();
    }

    public void SetNoAds(bool aNoAds)
    {
        LocalSaveManager.SetBool(GDConstants.kNoAdsKey, aNoAds);

        LocalSaveManager.Sync();

        TTEventManager.NoAdsChanged();
    }

    // for the missing unlock portal problem
    public void UnlockDisplayedForSet(TTSet forSet)
    {
        var unlockDisplayedSetsDict = LocalSaveManager.GetDictionary(GDConstants.kUnlockDisplayedSetsKey);
        if (unlockDisplayedSetsDict == null)
        {
            unlockDisplayedSetsDict = new Dictionary<string, object>(1);
        }

        unlockDisplayedSetsDict[TTSetLevelData.GetSetKeyForSetIndex(forSet.setIndex)] = true;
        LocalSaveManager.SetDictionary(GDConstants.kUnlockDisplayedSetsKey, unlockDisplayedSetsDict);
    }

    public bool IsUnlockDisplayedForSet(TTSet forSet)
    {
        var unlockDisplayedSetsDict = LocalSaveManager.GetDictionary(GDConstants.kUnlockDisplayedSetsKey);

        return Utils.GetBoolFromDict(unlockDisplayedSetsDict, TTSetLevelData.GetSetKeyForSetIndex(forSet.setIndex));
    }

    #endregion

    #region Patch

    public bool didReceivePresentHelmets
    {
        get
        {
            return LocalSaveManager.GetBool(GDConstants.kDidReceivePresentHelmetsKey);
        }
    }

    /// <summary>
    /// Returns false and changes nothing if the present was already given. Otherwise it adds 3
    /// helmets, sets the flag and flushes, so the award happens once per saved state.
    /// </summary>
    public bool AwardPresentHelmets()
    {
        if (didReceivePresentHelmets)
        {
            return false;
        }

        SetNumHelmets(numHelmets + 3);

        LocalSaveManager.SetBool(GDConstants.kDidReceivePresentHelmetsKey, true);

        LocalSaveManager.Sync();

        return true;
    }

    #endregion

    #region Cloud

    public void SetUpdateToPull(bool someUpdatesToPull)
    {
        TTCloudPluginHelper.Instance.SetUpdatesToPull(someUpdatesToPull);
    }

    public void ResetData()
    {
        // The push runs before cloud is disabled, so current progress reaches the cloud. Disabling
        // cloud next stops the AppMightQuit push from sending the fresh empty progress created
        // below.
        if (isInstanceInitialized && cloudEnabled)
        {
            cloudSyncManager.Push();
        }

        SetCloudEnabled(false);

        gameData = new TTGameData();
        gameData.Init(null);

        // Removing the saved key means a restart that skips first-run setup gives gameData.Init
        // null, unless a save writes the key again first.
        LocalSaveManager.DeleteKey(GDConstants.kGameProgressDictionaryKey);

        SetGameMode(GameMode.Casual);
    }

    public void PrintCloudDebugInfo()
    {
        TTCloudPluginHelper.Instance.PrintDebugInfo();
    }

    #endregion

    #region Save

    /// <summary>
    /// The local copy is written and flushed before the cloud push, so local progress is on disk
    /// even if the push fails.
    /// </summary>
    void AppMightQuit()
    {
        var progressDict = gameData.GetGameDataDictionary();
        LocalSaveManager.SetDictionary(GDConstants.kGameProgressDictionaryKey, progressDict);

        LocalSaveManager.Sync();

        if (isInstanceInitialized && cloudEnabled)
        {
            cloudSyncManager.Push();
        }
    }

    void LocalSave()
    {
        var progressDict = gameData.GetGameDataDictionary();
        LocalSaveManager.SetDictionary(GDConstants.kGameProgressDictionaryKey, progressDict);
    }

    /// <summary>
    /// Starts at MinValue so the first CanSave always saves.
    /// </summary>
    DateTime lastSaveTime = DateTime.MinValue;

    /// <summary>
    /// Throttles saves to one per 4 seconds unless forced. With calls at 0s, 3s and 5s, the 3s call
    /// is skipped and the 5s call saves. Skipped calls are dropped, not queued.
    /// </summary>
    public void CanSave(bool forceSave = false)
    {
        var minTimeAllowedToElapseBetweenSaveInSeconds = 4;
        var diffSeconds = (DateTime.UtcNow - lastSaveTime).TotalSeconds;
        if (forceSave || diffSeconds > minTimeAllowedToElapseBetweenSaveInSeconds)
        {
            LocalSave();
            LocalSaveManager.Sync();

            lastSaveTime = DateTime.UtcNow;
        }
    }
}
#endregion
