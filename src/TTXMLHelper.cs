/*
 * Converts between nested Dictionary<string, object> values and a simple XML shape used for
 * PlayerPrefs and cloud storage: a root element whose children are named by the keys, with nested
 * dictionaries as nested elements and other values as text. The XML records no types, so reading
 * guesses them from the text: int first, then bool, otherwise string. Round trips therefore change
 * some types: int 5 becomes "5" and returns as 5, bool true becomes "True" and returns as true,
 * and the string "7" returns as the int 7.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public static class TTXMLHelper
{
    public static XmlDocument ConvertToXml(Dictionary<string, object> dict)
    {
        var document = new XmlDocument();

        var rootNode = document.CreateNode(XmlNodeType.Element, "root", string.Empty);

        FillXmlNode(dict, document, rootNode);

        document.AppendChild(rootNode);

        return document;
    }

    /// <summary>
    /// Returns whether any leaf value was written beneath node. A nested dictionary with no leaves
    /// is not appended, so empty sub-dictionaries disappear on a round trip. Keys become element
    /// names, so a key that is not a valid XML name makes CreateNode throw.
    /// </summary>
    public static bool FillXmlNode(Dictionary<string, object> dict, XmlDocument doc, XmlNode node)
    {
        bool hasContent = false;

        foreach (string key in dict.Keys)
        {
            bool didFill = true;
            XmlNode newNode = doc.CreateNode(XmlNodeType.Element, key, string.Empty);

            if (dict[key] is Dictionary<string, object>)
            {
                if (FillXmlNode((Dictionary<string, object>)dict[key], doc, newNode))
                {
                    hasContent = true;
                }
                else
                {
                    didFill = false;
                }
            }
            else if (dict[key] is int)
            {
                int value = (int)dict[key];
                newNode.InnerText = value.ToString();
                hasContent = true;
            }
            else if (dict[key] is bool)
            {
                bool value = (bool)dict[key];
                newNode.InnerText = value.ToString();
                hasContent = true;
            }
            else if (dict[key] is string)
            {
                newNode.InnerText = (string)dict[key];
                hasContent = true;
            }
            else
            {
                Debug.LogError("Can't create node for key: " + key);
                continue;
            }

            if (didFill)
            {
                node.AppendChild(newNode);
            }
        }

        return hasContent;
    }

    /// <summary>
    /// LoadXml throws on malformed text, and nothing here catches it.
    /// </summary>
    public static Dictionary<string, object> DictionaryFromXmlString(string xmlString)
    {
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        doc.LoadXml(xmlString);

        return DictionaryFromXml(doc);
    }

    public static Dictionary<string, object> DictionaryFromXml(XmlDocument doc)
    {
        // If the document has no root element, rootNode is null and ObjectFromNode throws.
        var rootNode = doc["root"];

        var rootObject = ObjectFromNode(rootNode);
        if (rootObject is Dictionary<string, object>)
        {
            return (Dictionary<string, object>)rootObject;
        }
        // A root with no element children yields an empty dictionary.
        return new Dictionary<string, object>();
    }

    public static object ObjectFromNode(XmlNode node)
    {
        // Only the first child is checked: if it is an element, the node becomes a dictionary. A
        // repeated child name keeps the last value. An empty element has InnerText "", which
        // parses as neither int nor bool, so it becomes the string "".
        if (node.HasChildNodes && node.ChildNodes[0] is XmlElement)
        {
            var res = new Dictionary<string, object>();
            foreach (XmlNode child in node.ChildNodes)
            {
                // Only logs when a node whose name starts with "Set" has a child whose name does
                // not start with "Level"; the child is still added.
                if (node.Name.StartsWith("Set") && !child.Name.StartsWith("Level"))
                {
                    Debug.Log("CAUGHT THE IMPOSTER");
                }
                res[child.Name] = ObjectFromNode(child);
            }
            return res;
        }
        else
        {
            object res = null;
            var val = node.InnerText;
            int intVal;
            if (int.TryParse(val, out intVal))
            {
                res = intVal;
            }
            else
            {
                bool boolVal;
                if (bool.TryParse(val, out boolVal))
                {
                    res = boolVal;
                }
                else
                {
                    res = val;
                }
            }
            return res;
        }
    }

    public static bool Validate(Dictionary<string, object> dict)
    {
        bool result = true;

        foreach (var value in dict.Values)
        {
            if (value is Dictionary<string, object>)
            {
                result = result && Validate((Dictionary<string, object>)value);
            }
            else if (value is string || value is int)
            {
                result = result;
            }

            if (!result)
            {
                Debug.LogError("Validation failed for object: " + value);
                break;
            }
        }

        return result;
    }
}
