/*
 * Wraps Unity PlayerPrefs to hold the game's settings and progress. Typed getters and setters
 * check the key prefix, store bools as the ints 1 and 0, and store dictionaries as XML strings
 * through TTXMLHelper. Writes are flushed to disk only when Sync calls PlayerPrefs.Save.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

using RenleDex;

public static class LocalSaveManager
{
    /// <summary>
    /// A wrong prefix is only logged; the read or write that follows still goes ahead with that
    /// key.
    /// </summary>
    private static void VerifyKey(string key)
    {
        if (!key.StartsWith("v2_"))
        {
            Debug.LogError("Wrong save key: " + key);
        }
    }

    public static void Sync()
    {
        PlayerPrefs.Save();

        if (TTConfig.DEBUG_PERSISTENCE)
        {
            Debug.Log("========= PlayerPrefs.Save (); ==========");
        }
    }

    /// <summary>
    /// Deletes every PlayerPrefs key, including any not written through this class.
    /// </summary>
    public static void ResetAll()
    {
        PlayerPrefs.DeleteAll();
    }

    public static void DeleteKey(string key)
    {
        PlayerPrefs.DeleteKey(key);
    }

    public static void SetBool(string key, bool val)
    {
        VerifyKey(key);

        PlayerPrefs.SetInt(key, val ? 1 : 0);
    }

    /// <summary>
    /// Only a stored 1 reads as true. A key set to 2 through SetInt returns false.
    /// </summary>
    public static bool GetBool(string key, bool defaultValue = false)
    {
        VerifyKey(key);

        int valueInt = PlayerPrefs.GetInt(key, defaultValue ? 1 : 0);
        return (valueInt == 1);
    }

    public static void SetInt(string key, int val)
    {
        VerifyKey(key);

        PlayerPrefs.SetInt(key, val);
    }
    public static int GetInt(string key, int defaultValue = 0)
    {
        VerifyKey(key);

        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static void SetString(string key, string val)
    {
        VerifyKey(key);

        PlayerPrefs.SetString(key, val);
    }
    public static string GetString(string key)
    {
        VerifyKey(key);

        return PlayerPrefs.GetString(key);
    }

    /// <summary>
    /// If conversion throws or produces empty XML, the error is logged and the value already stored
    /// under the key stays unchanged.
    /// </summary>
    public static void SetDictionary(string key, Dictionary<string, object> val)
    {
        VerifyKey(key);

        string xml = null;
        try
        {
            xml = TTXMLHelper.ConvertToXml(val).OuterXml;
        }
        catch(Exception e)
        {
            Debug.LogError("SetDictionary exception for key: " + key + e);
        }

        if (!string.IsNullOrEmpty(xml))
        {
            PlayerPrefs.SetString(key, xml);
        }
    }

    /// <summary>
    /// Logs only when nothing is stored; a stored dictionary produces no output.
    /// </summary>
    public static void DebugPrintDictionary(string key)
    {
        VerifyKey(key);

        string xml = PlayerPrefs.GetString(key);
        if (string.IsNullOrEmpty(xml))
        {
            Debug.Log("No xml found");
        }
    }

    /// <summary>
    /// Returns null when nothing is stored or the XML cannot be parsed, so callers must handle
    /// null. Setting XmlResolver to null stops LoadXml from resolving external resources.
    /// </summary>
    public static Dictionary<string, object> GetDictionary(string key)
    {
        VerifyKey(key);

        string xml = PlayerPrefs.GetString(key);
        if (string.IsNullOrEmpty(xml))
        {
            return null;
        }

        Dictionary<string, object> dict = null;
        try
        {
            var xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(xml);

            dict = TTXMLHelper.DictionaryFromXml(xmlDoc);
        }
        catch(Exception e)
        {
            Debug.LogError("GetDictionary exception for key: " + key + e);
        }

        return dict;
    }
}
