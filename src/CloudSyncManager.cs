/*
 * Keeps the game's progress in step with cloud storage reached through TTCloudPluginHelper, on
 * behalf of the TTDataCenter passed to Init. Init must run first: it stores the data center and,
 * only when the build config enables iCloud, sets up the plugin helper that the pull path relies
 * on. CheckCloudPull first imports a one-time legacy cloud payload, then any newer cloud XML,
 * merging both into dataCenter.gameData. Push merges local progress with the current cloud copy
 * and writes the result back as XML. A PlayerPrefs flag records on this device that the legacy
 * data has been dealt with.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using RenleDex;

public class CloudSyncManager
{
    TTDataCenter dataCenter;
    TTCloudPluginHelper cloudPluginHelper;

    /// <summary>
    /// Stored in PlayerPrefs through LocalSaveManager, so it survives restarts; it reads false
    /// until something sets it.
    /// </summary>
    private bool LegacyDataHandledLocally {
        get {
            return LocalSaveManager.GetBool(GDConstants.kDidHandleLegacyCloudData, false);
        }
        set {
            LocalSaveManager.SetBool(GDConstants.kDidHandleLegacyCloudData, value);
        }
    }

    public void Init(TTDataCenter aDataCenter)
    {
        dataCenter = aDataCenter;

        // When the config flag is off, cloudPluginHelper stays null. The public entry points are
        // gated by dataCenter.cloudEnabled, which also requires this config flag.
        if (RenleDex.TTConfig.ICLOUD_ENABLED)
        {
            cloudPluginHelper = TTCloudPluginHelper.Instance;

            cloudPluginHelper.InitPlugin();
        }
    }

    /// <summary>
    /// Every gate must show that work remains: the local flag, the plugin's handled flag and the
    /// plugin's pending-updates flag. If the plugin already reports the data as handled, only the
    /// local flag is set.
    /// </summary>
    void CheckLegacyCloudData()
    {
        if (!LegacyDataHandledLocally)
        {
            if (!cloudPluginHelper.AreLegacyDataHandled())
            {
                if (cloudPluginHelper.AreLegacyUpdatesToPull())
                {
                    var legacyCloudData = cloudPluginHelper.GetLegacyCloudData();
                    if (!string.IsNullOrEmpty(legacyCloudData))
                    {
                        try
                        {
                            var updateFromLegacy = new TTUpdateFromLegacy();
                            TTUpdateFromLegacy.LegacyData legacyData = null;
                            if (updateFromLegacy != null)
                            {
                                legacyData = updateFromLegacy.CheckForLegacyData(legacyCloudData);
                            }

                            // The flags are set only when parsing produced sets data. Otherwise,
                            // or if any step throws, nothing is marked and the import is tried
                            // again on the next pull.
                            if (legacyData != null && legacyData.setsData != null)
                            {
                                dataCenter.gameData.IncorporateLegacyCloudData(legacyData.setsData);

                                cloudPluginHelper.SetLegacyDataHandled(true);

                                cloudPluginHelper.SetLegacyUpdatesToPull(false);

                                LegacyDataHandledLocally = true;

                                // Runs after the flags are set, so the legacy progress just merged
                                // into gameData is written to the cloud.
                                Push();
                            }
                        }
                        catch(Exception e)
                        {
                            Debug.LogException(e);
                        }
                    }
                }
            }
            else
            {
                LegacyDataHandledLocally = true;
            }
        }
    }

    /// <summary>
    /// Reads the cloud only while the plugin reports pending updates. An empty cloud string leaves
    /// that flag set, so the next call checks again.
    /// </summary>
    void CheckNewCloudData()
    {
        if (cloudPluginHelper.AreUpdatesToPull())
        {
            var cloudXmlData = cloudPluginHelper.GetCloudData();
            if (!string.IsNullOrEmpty(cloudXmlData))
            {
                var progressDict = TTXMLHelper.DictionaryFromXmlString(cloudXmlData);

                dataCenter.gameData.IncorporateNewCloudData(progressDict);

                cloudPluginHelper.SetUpdatesToPull(false);

                // Once newer-format cloud data has been taken in, the legacy import is never
                // attempted on this device.
                if (!LegacyDataHandledLocally)
                {
                    LegacyDataHandledLocally = true;
                }
            }
        }
    }

    public void CheckCloudPull()
    {
        if (!dataCenter.cloudEnabled)
        {
            return;
        }

        if (!LegacyDataHandledLocally)
        {
            CheckLegacyCloudData();
        }

        CheckNewCloudData();
    }

    public void Push()
    {
        if (dataCenter.cloudEnabled)
        {
            // The cloud copy is read first so that progress held only in the cloud is kept; the
            // cloud-derived dictionary is the one serialised at the end.
            Dictionary<string, object> progressDictMergedWithCloud = null;
            var iCloudString = TTCloudPluginHelper.Instance.GetCloudData();
            if (!string.IsNullOrEmpty(iCloudString))
            {
                progressDictMergedWithCloud = TTXMLHelper.DictionaryFromXmlString(iCloudString);
            }

            var localProgressDict = dataCenter.gameData.GetGameDataDictionary();
            if(localProgressDict == null)
            {
                // in this case there is nothing to push so return
                return;
            }

            if (progressDictMergedWithCloud != null)
            {
                TTGameDataMerger.Merge(localProgressDict, progressDictMergedWithCloud, TTGameDataMerger.MergeReason.PushToNew);
            }
            else
            {
                // When the cloud is empty, a recursive copy of local progress becomes the new
                // cloud content.
                progressDictMergedWithCloud = RenleDex.Utils.RecursiveCopyDict(localProgressDict);
            }

            var dataXml = TTXMLHelper.ConvertToXml(progressDictMergedWithCloud).OuterXml;
            TTCloudPluginHelper.Instance.SetCloudData(dataXml);
        }
    }
}
