/*
 * Loads a level platform from a parsed dictionary, builds its outline as a Platform, and, for
 * mobile platforms, slides it back and forth along one axis each frame. Init reads the outline,
 * the scaled positions and the motion settings, and records the ids of attached objects and
 * stickers. FinalizeLoadingWithLevelObjectsDictionary then turns those ids into live objects.
 * Prepare hands the outline to the PlatformRenderer and sets the starting direction. After that,
 * Update moves the platform and asks each attached object and sticker to follow it, until the game
 * controller reports game over.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RenleDex;

public class PlatformObject : TTObject {
    public Platform platform;
    public Vector3 globalPos;

    private GameController gameController;

    /// <summary>
    /// Set in Init from the dictionary's "type" entry: any value other than "Horizontal" moves
    /// along y, and with no entry it stays false, so the platform moves along x.
    /// </summary>
    private bool verticalMoving;
    private bool valueInitiallyIncreasing;
    /// <summary>
    /// Set to 1 or -1 by Prepare, then flipped by UpdateWithDelta at each end of the track.
    /// </summary>
    private float positionValueDirection;
    private float startValue;
    private float endValue;
    private float initialValue;
    private float currentValue;
    private List<TTAttachableObject> attachedObjects = new List<TTAttachableObject>(5);
    private List<AttachableSticker> attachedStickers = new List<AttachableSticker>(5);

    /// <summary>
    /// Filled by ReadPlatform and resolved into attachedObjects and attachedStickers by
    /// FinalizeLoadingWithLevelObjectsDictionary.
    /// </summary>
    private List<string> attachedObjectIds = new List<string>();
    private List<string> attachedStickerIds = new List<string>();

    protected void InitFloat(IDictionary dict, string key, out float toSet, float defaultValue) {
        if (dict.Contains(key)) {
            toSet = (float)Convert.ToDouble(dict[key]) * 0.02f;
        } else {
            toSet = defaultValue;
        }
    }

    /// <summary>
    /// The stored value must already be a boxed bool, or the cast throws InvalidCastException.
    /// </summary>
    protected void InitBool(IDictionary dict, string key, out bool toSet, bool defaultValue) {
        if (dict.Contains(key)) {
            toSet = (bool)dict[key];
        } else {
            toSet = defaultValue;
        }
    }

    protected virtual void UpdateWithDelta(float deltaTime) {
       
        if (type == TTObjectType.MobilePlatform) {
            // Moves along the track and reflects any overshoot off the end it passed. For example,
            // with endValue 5 and currentValue reaching 5.3, the value becomes 4.7 and the
            // direction turns to -1.
            currentValue += positionValueDirection * Constants.kMobilePlatformSpeed * deltaTime;
			if (currentValue > endValue) {
				currentValue = 2 * endValue - currentValue;
				positionValueDirection = -1.0f;
			} else if (currentValue < startValue) {
				currentValue = 2 * startValue - currentValue;
				positionValueDirection = 1.0f;
			}
            // Only the moving axis changes; the other axis keeps its stored global value and z
            // keeps the current local depth.
            float localZ = base.transform.localPosition.z;
            Vector3 newPos;
            if (verticalMoving) {
				newPos = new Vector3(globalPos.x, currentValue, localZ);
			} else {
				newPos = new Vector3(currentValue, globalPos.y, localZ);
            }
            globalPos = newPos;
            // Uses the same formula PlatformRenderer.Init applies to this transform, offsetting by
            // the outline's bounds center.
            base.transform.localPosition = globalPos + new Vector3 (platform.bounds.center.x, platform.bounds.center.y, 0);

            
            // Attached objects and stickers are updated after the platform has moved, so they read
            // the new transform; null entries are skipped.
            foreach ( var elem in attachedObjects ) {
                if (elem != null) {
                    elem.UpdatePostureFromAttachement(elem.transform);
                }
            }

            foreach ( var sti in attachedStickers ) {
                if (sti != null) {
                    sti.UpdatePostureFromAttachement();
                }
            }
        }


    }

    void Update() {
        
        // Relies on Init having set gameController; once gameOver is true the platform stops
        // moving.
        if (!gameController.gameOver) {
            UpdateWithDelta(Time.deltaTime);
        }
    }

    #region TTObject methods
    public override TTObject Init(IDictionary objectDictionary, TTObjectType aType) {
        identifier = (string)objectDictionary["identifier"];
        type = aType;

        PlatformData platformData = ReadPlatform(objectDictionary);
        platform = new Platform();
        platform.platformObject = this;
        // The origin is the first outline point; each read point is then added, with the flag true
        // only for points equal to zero.
        platform.AddScreenPoint(Vector2.zero, false);
        foreach (Vector2 elem in platformData.points) {
            platform.AddScreenPoint(elem, elem == Vector2.zero);
        }

        gameController = GameController.Instance;

        globalPos = platformData.globalPoint;

        InitFloat(objectDictionary, "startValue", out startValue, 0.0f);
        InitFloat(objectDictionary, "endValue", out endValue, 0.0f);
        InitFloat(objectDictionary, "initialValue", out initialValue, 0.0f);
        InitBool(objectDictionary, "valueInitiallyIncreasing", out valueInitiallyIncreasing, false);
        if (objectDictionary.Contains("type")) {
            if (string.Compare((string)objectDictionary["type"], "Horizontal") == 0) {
                verticalMoving = false;
            } else {
                verticalMoving = true;
            }
        }

        // Motion starts from the platform's global position along the moving axis, so that
        // position needs to lie between startValue and endValue for the reflection in
        // UpdateWithDelta to keep it on the track.
        currentValue = verticalMoving ? globalPos.y : globalPos.x;
        return this;
    }

    PlatformData ReadPlatform(IDictionary firstPlatform) {
        // Each entry of "points" is an [x, y] list; both values are converted and scaled by 0.02,
        // so [100, 50] becomes (2, 1).
        IList points = (IList)firstPlatform["points"];
        List<Vector2> platformPoints = new List<Vector2>();
        for (int i = 0; i < points.Count; i++) {
            IList point = (IList)points[i];
            float x = (float)Convert.ToDouble(point[0]);
            float y = (float)Convert.ToDouble(point[1]);
            platformPoints.Add(new Vector2(x * 0.02f, y * 0.02f));
        }

        int index = -1;
        for (int i = 0; i < platformPoints.Count - 1; i++) {
            if (platformPoints [i].x != platformPoints [i + 1].x && platformPoints [i].y != platformPoints [i + 1].y) {
                continue;
            } 
            index = i;
            break;
        }
		index = 0;
        List<Vector2> platformPointsClone = new List<Vector2>(5);
        // Copies the points into a new list starting at index and wrapping with the modulo, so
        // each point appears once; with a start of 1 and 4 points the order is 1, 2, 3, 0.
        for (int i = index; i < index + platformPoints.Count; i++) {
            int access = i % platformPoints.Count;
            platformPointsClone.Add(platformPoints[access]);
        }
        platformPoints = platformPointsClone;

        IList globalPointList = (IList)firstPlatform["globalPosition"];
        // The position entries are unboxed straight to long, so they must be stored as 64-bit
        // integers; a boxed int or double throws InvalidCastException.
        long xPos = (long)globalPointList[0];
        long yPos = (long)globalPointList[1];
        Vector3 globalPoint = new Vector3((float)xPos * 0.02f, (float)yPos * 0.02f, 0f);

        if (firstPlatform.Contains("attachedObjects")) {
            // Attachment ids are only recorded here, as strings, because the objects they name are
            // looked up later in FinalizeLoadingWithLevelObjectsDictionary.
            List<object> objectIds = (List<object>)firstPlatform["attachedObjects"];
            foreach (object objId in objectIds) {
                attachedObjectIds.Add((string)objId);
            }
        }

        if (firstPlatform.Contains("attachedStickers")) {
            List<object> stickerIds = (List<object>)firstPlatform["attachedStickers"];
            foreach (object stickId in stickerIds) {
                attachedStickerIds.Add((string)stickId);
            }
        }

        return new PlatformData(platformPoints, globalPoint);
    }

    public override TTObject FinalizeLoadingWithLevelObjectsDictionary(IDictionary levelObjectsDictionary) {
        // Ids with no matching level object are skipped; a found object must be a
        // TTAttachableObject, or the cast throws.
        foreach (string objId in attachedObjectIds) {
            if (levelObjectsDictionary.Contains(objId)) {
                TTAttachableObject attaObj = (TTAttachableObject)levelObjectsDictionary[objId];
                attachedObjects.Add(attaObj);
            }
        }

        foreach (string stickId in attachedStickerIds) {
            if (levelObjectsDictionary.Contains(stickId)) {
                AttachableSticker attaObj = (AttachableSticker)levelObjectsDictionary[stickId];
                attachedStickers.Add(attaObj);
            }
        }
        return this;
    }

    public override void Prepare() {
        // Needs Init to have built platform and globalPos first.
        GetComponent<PlatformRenderer>().Init(platform, globalPos);

        // The direction set here is the one UpdateWithDelta first moves in.
        if (valueInitiallyIncreasing) {
            positionValueDirection = 1.0f;
        } else {
            positionValueDirection = -1.0f;
        }
    }
    #endregion    
}
