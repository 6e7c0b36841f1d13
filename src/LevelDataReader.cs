/*
 * Builds a level's objects from their dictionaries and places them under the level container. Then
 * it positions and scales the container for the display mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using RenleDex;

/// <summary>
/// A struct that holds a List reference, so copies of it share the same points list.
/// </summary>
public struct PlatformData
{
    public List<Vector2> points;
    public Vector3 globalPoint;

    public PlatformData(List<Vector2> somePoints, Vector3 aGlobalPoint)
    {
        points = somePoints;
        globalPoint = aGlobalPoint;
    }
}

public class LevelDataReader : MonoBehaviour
{

    public TextAsset levelsJson;
    public LevelContainer levelContainer;
    /// <summary>
    /// Maps identifier to object. It is not cleared inside LoadLevel, so entries from an earlier
    /// call stay in it and take part in the later passes.
    /// </summary>
    public Dictionary<string, TTObject> levelObjects = new Dictionary<string, TTObject>(2);

    public void LoadLevel(TTLevel activeLevel)
    {
        GameObject levelObject = levelContainer.gameObject;

        // First pass: create every object and register it by identifier. If two objects share an
        // identifier, the later one replaces the earlier in the dictionary. A null from the
        // factory is skipped.
        foreach (System.Collections.IDictionary gameObjectDict in activeLevel.levelObjectDicts)
        {
            TTObject ttObject = TTGameObjectFactory.Instance.GetGameObjectFromDictionary(gameObjectDict);

            if (ttObject == null)
            {
                continue;
            }
            
            levelObjects[ttObject.identifier] = ttObject;

            ttObject.transform.parent = levelObject.transform;
        }

        // Finalizing runs only after all objects exist, so each one can look up any other by
        // identifier in the full dictionary.
        foreach (TTObject loadedObject in levelObjects.Values)
        {
            loadedObject.FinalizeLoadingWithLevelObjectsDictionary(levelObjects);
        }

        foreach (TTObject levelObjectInDict in levelObjects.Values)
        {
            levelObjectInDict.Prepare();

            levelContainer.AddObject(levelObjectInDict);
        }

        // In HD mode the container is also scaled by the iPad multiplier; otherwise it keeps its
        // scale and only moves.
        if (Device.HD_MODE)
        {
            levelObject.transform.position = new Vector3(-4, -2.666667f, 0);
            levelObject.transform.localScale = new Vector3(Constants.iPadScaleMultiplier, Constants.iPadScaleMultiplier, 1);
        }
        else
        {
            levelObject.transform.position = new Vector3(-4.8f, -3.2f, 0);
        }
    }
}
