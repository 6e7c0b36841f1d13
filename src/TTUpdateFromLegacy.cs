/*
 * Reads an older plist-format save, an XML dict of alternating key and value nodes, into a
 * LegacyData object. CheckForLegacyData takes the text from the caller (the cloud path) or from
 * TTPluginHelper's legacy plist. It strips the first "<!" declaration, then walks the pairs under
 * plist/dict through ProcessKeyValuePair, which maps known keys onto fields and converts setsData
 * recursively with DSOFromPlistDictNode. The result is kept in a static field shared by all
 * instances, so each parse replaces it. A status string stored under legacyUpdateStatusKey tells
 * TTDataCenter whether the file still needs checking.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using UnityEngine;


public class TTUpdateFromLegacy
{
    public static LegacyData legacyData;

    /// <summary>
    /// Starts with v2_ so LocalSaveManager's key check accepts it.
    /// </summary>
    public static string legacyUpdateStatusKey = "v2_legacyUpdateStatusKey";

    public static string noFileFound = "no_file_found";
    public static string fileProcessed = "file_processed";

    #region Plist parsing

    /// <summary>
    /// Compared with the text of each plist key node; keys not handled in ProcessKeyValuePair are
    /// ignored.
    /// </summary>
    private static class LK
    {
        //old keys from file
        public static string kDataCenterDidInitializeFirstRunKey = "DataCenterDidInitializeFirstRunKey";
        public static string kCloudEnabledKey = "cloudEnabledKey";
        public static string kTTACatHitCountKey = "kTTACatHitCountKey";
        public static string kTTACheeseCountKey = "kTTACheeseCountKey";
        public static string kTTADirectionChangesCountKey = "kTTADirectionChangesCountKey";
        public static string kTTAElectricWireHitCountKey = "kTTAElectricWireHitCountKey";
        public static string kTTAHelmetDestroyedCatCountKey = "kTTAHelmetDestroyedCatCountKey";
        public static string kTTAJumpCountKey = "kTTAJumpCountKey";
        public static string kTTAPortalCountKey = "kTTAPortalCountKey";
        public static string kTTATrapHitCountKey = "kTTATrapHitCountKey";
        public static string kMusicKey = "musicKey";
        public static string kSoundKey = "soundKey";
        public static string kNumHelmetsKey = "numHelmetsKey";
        public static string kInfiniteHelmetsKey = "kInfiniteHelmetsKey";
        public static string kDidReceivePresentHelmets = "didReceivePresentHelmetsKey";

        //NEW
        public static string kSetsDataKey = "setsData";
        public static string kItemsDataKey = "itemsData";
        public static string kPuzzleModeKey = "puzzleMode";
        public static string kRegularModeKey = "regularMode";
        public static string kIsFinishedKey = "isFinished";
        public static string kNumCheesesKey = "numCheeses";
        public static string kScoreKey = "score";
    }

    #endregion


    /// <summary>
    /// Any field whose key is missing from the plist keeps its default of false, 0 or null.
    /// </summary>
    public class LegacyData
    {
        #region Data

        public bool didInitializeFirstRun;

        public bool cloudEnabled;

        //stats
        public int catHitCount;
        public int cheeseCount;
        public int directionChangesCount;
        public int electricWireHitCount;
        public int helmetDestroyCatCount;
        public int jumpCount;
        public int portalCount;
        public int trapHitCount;

        //settings
        public bool musicOn;
        public bool soundOn;

        //helmets
        public int numHelmets;
        public bool infiniteHelmets;
        public bool didReceivePresentHelmets;

        //sets data
        public Dictionary<string, object> setsData;

        #endregion
    }

    /// <summary>
    /// The value node's element name carries the plist type (true, false, integer, dict), and the
    /// key node's text picks the field. Unknown keys and type pairings are ignored. On an error
    /// both nodes are logged and the exception is rethrown, so CheckForLegacyData abandons the
    /// whole parse.
    /// </summary>
    private void ProcessKeyValuePair(XmlNode keyNode, XmlNode valNode)
    {
        try
        {
            string nodeName = valNode.Name;
            string key = keyNode.InnerText;

            if (nodeName == "true" || nodeName == "false")
            {
                bool val = nodeName == "true";

                if (key == LK.kDataCenterDidInitializeFirstRunKey)
                {
                    legacyData.didInitializeFirstRun = val;
                }
                else if (key == LK.kCloudEnabledKey)
                {
                    legacyData.cloudEnabled = val;
                }
                else if (key == LK.kMusicKey)
                {
                    legacyData.musicOn = val;
                }
                else if (key == LK.kSoundKey)
                {
                    legacyData.soundOn = val;
                }
                else if (key == LK.kInfiniteHelmetsKey)
                {
                    legacyData.infiniteHelmets = val;
                }
                else if (key == LK.kDidReceivePresentHelmets)
                {
                    legacyData.didReceivePresentHelmets = val;
                }
            }

            // XmlConvert.ToInt32 throws on text such as "12a" or a number beyond the int range,
            // which ends the parse through the rethrow below.
            if (nodeName == "integer")
            {
                int val = 0;

                if (key == LK.kTTACatHitCountKey)
                {
                    val = XmlConvert.ToInt32(valNode.InnerText);
                    legacyData.catHitCount = val;
                }
                else if (key == LK.kTTACheeseCountKey)
                {
                    val = XmlConvert.ToInt32(valNode.InnerText);
                    legacyData.cheeseCount = val;
                }
                else if (key == LK.kTTADirectionChangesCountKey)
                {
                    val = XmlConvert.ToInt32(valNode.InnerText);
                    legacyData.directionChangesCount = val;
                }
                else if (key == LK.kTTAElectricWireHitCountKey)
                {
                    val = XmlConvert.ToInt32(valNode.InnerText);
                    legacyData.electricWireHitCount = val;
                }
                else if (key == LK.kTTAHelmetDestroyedCatCountKey)
                {
                    val = XmlConvert.ToInt32(valNode.InnerText);
                    legacyData.helmetDestroyCatCount = val;
                }
                else if (key == LK.kTTAJumpCountKey)
                {
                    val = XmlConvert.ToInt32(valNode.InnerText);
                    legacyData.jumpCount = val;
                }
                else if (key == LK.kTTAPortalCountKey)
                {
                    val = XmlConvert.ToInt32(valNode.InnerText);
                    legacyData.portalCount = val;
                }
                else if (key == LK.kTTATrapHitCountKey)
                {
                    val = XmlConvert.ToInt32(valNode.InnerText);
                    legacyData.trapHitCount = val;
                }
                else if (key == LK.kNumHelmetsKey)
                {
                    val = XmlConvert.ToInt32(valNode.InnerText);
                    legacyData.numHelmets = val;
                }
            }

            // Only the dict stored under setsData is kept; other nested dicts are skipped.
            if (nodeName == "dict")
            {
                // This is setsData
                if (key == LK.kSetsDataKey)
                {
                    legacyData.setsData = DSOFromPlistDictNode(valNode);
                    Debug.Log(TTXMLHelper.ConvertToXml(legacyData.setsData).OuterXml);
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);

            Debug.Log(">>>>>>> " + keyNode.Name + "-" + keyNode.InnerText + " *** " + valNode.Name + "-" + valNode.InnerText);
            throw e;
        };
    }

    /// <summary>
    /// Children are read as key-value pairs, and a trailing unpaired child is ignored: with 5
    /// children, pairs 0-1 and 2-3 are read and child 4 is skipped. A bad integer is logged and
    /// only that entry is dropped, unlike ProcessKeyValuePair. Values of other plist types are not
    /// copied, and a repeated key keeps its last value.
    /// </summary>
    public Dictionary<string, object> DSOFromPlistDictNode(XmlNode mainNode)
    {
        Dictionary<string, object> dict = new Dictionary<string, object>(2);

        if (mainNode.HasChildNodes)
        {
            XmlNodeList childNodes = mainNode.ChildNodes;
            int childNodesCount = childNodes.Count;

            for (int i = 0; i <= childNodesCount - 2; i += 2)
            {
                XmlNode keyNode = childNodes[i];
                XmlNode valNode = childNodes[i + 1];

                if (valNode.Name == "integer")
                {
                    try
                    {
                        dict[keyNode.InnerText] = XmlConvert.ToInt32(valNode.InnerText);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);

                        continue;
                    }
                }
                else if (valNode.Name == "true" || valNode.Name == "false")
                {
                    dict[keyNode.InnerText] = valNode.Name == "true";
                }

                if (valNode.Name == "dict")
                {
                    dict[keyNode.InnerText] = DSOFromPlistDictNode(valNode);
                }
            }
        }

        return dict;
    }

    /// <summary>
    /// A non-null forcedPlistString skips the plugin read and the no_file_found status write.
    /// </summary>
    public LegacyData CheckForLegacyData(string forcedPlistString = null)
    {
        var plistString = forcedPlistString;
        if (plistString == null)
        {
            // Extracting Data
            plistString = TTPluginHelper.Instance.GetLegacyPlist();
            // A missing file is recorded as noFileFound, so TTDataCenter.Init skips the check on
            // later launches.
            if (string.IsNullOrEmpty(plistString) || plistString == "NotFound" || plistString == "not found")
            {
                LocalSaveManager.SetString(legacyUpdateStatusKey, noFileFound);
                return null;
            }
        }

        //Plist parsing
        try
        {
            var document = new XmlDocument();
            document.XmlResolver = null;

            //INFO: removing the first <! declaration to deserialize old xml
            try
            {
                // Without "<!", IndexOf returns -1 and the next IndexOf throws. The catch then
                // parses the unmodified string.
                var startIndex = plistString.IndexOf("<!", StringComparison.InvariantCultureIgnoreCase);
                var endIndex = plistString.IndexOf('>', startIndex);

                var xmlWithRemovedLine = plistString.Remove(startIndex, endIndex - startIndex + 1);

                document.LoadXml(xmlWithRemovedLine);
            }
            catch (Exception e)
            {
                Debug.LogException(e);

                document = new XmlDocument();
                document.XmlResolver = null;
                document.LoadXml(plistString);
            }

            // Without a plist/dict root there is no data, and an earlier call's result is not
            // returned.
            legacyData = null;
            // The path is relative to the document, so the root element must be plist.
            XmlNode dict = document.SelectSingleNode("plist/dict");
            if (dict != null && dict.HasChildNodes)
            {
                legacyData = new LegacyData();

                XmlNodeList childNodes = dict.ChildNodes;
                int childNodesCount = childNodes.Count;

                // Same pairing as DSOFromPlistDictNode; any exception from a pair jumps to the
                // catch below.
                for (int i = 0; i <= childNodesCount - 2; i += 2)
                {
                    XmlNode keyNode = childNodes[i];
                    XmlNode valNode = childNodes[i + 1];

                    ProcessKeyValuePair(keyNode, valNode);
                }
            }
        }
        catch (Exception e)
        {
            // On any failure the result is null and the user sees a popup that offers to send the
            // error, stack trace and raw plist text by email. No status is stored on this path, so
            // the next launch tries again.
            legacyData = null;

            UIController.shared.popUpManager.ShowConfirmationPopUp("Error reading\nold data", "\nPlease email support@studio.example for support", (response) =>
            {
                TTPluginHelper.Instance.SendEmail("Error updating from old version", "\n\n\nPlease write your issue above this line. Below is error data that may help us resolve the issue.\n\n (" + e.Message + ")\n\n" + e.StackTrace + "\n\n" + plistString);
            });

            Debug.LogException(e);
        }


        return legacyData;
    }
}
