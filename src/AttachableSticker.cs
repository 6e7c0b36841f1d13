/*
 * Places a sticker relative to a platform. Init reads a pixel offset and a platform id from the
 * level dictionary. FinalizeLoadingWithLevelObjectsDictionary resolves that id to a PlatformObject
 * once all level objects exist. Prepare sets the position from the platform before running the
 * base Sticker preparation. The calls must come in that order, because
 * UpdatePostureFromAttachement dereferences attachedPlatform.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class AttachableSticker : Sticker
{
    PlatformObject attachedPlatform;
    Vector3 relativePosition;
    string attachedPlatformId;

    public void UpdatePostureFromAttachement()
    {
        transform.localPosition = attachedPlatform.globalPos + relativePosition;
    }

    public override RenleDex.TTObject Init(IDictionary objectDictionary, RenleDex.TTObjectType aType)
    {
        // base.Init must run first because it sets zOrder, which the z of relativePosition uses
        // below.
        base.Init(objectDictionary, aType);

        if (objectDictionary.Contains("relativePosition") && objectDictionary.Contains("attachedPlatform"))
        {
            string relativePosString = (string)objectDictionary["relativePosition"];
            relativePosString = relativePosString.Trim('{', '}', ' ');

            string[] coords = relativePosString.Split(',');

            // Only a two-part value such as "{10, 5}" is used; otherwise relativePosition stays
            // zero and attachedPlatformId stays null, and a part that fails to parse becomes 0.
            if (coords.Length == 2)
            {
                float xCoord, yCoord;
                float.TryParse(coords[0], out xCoord);
                float.TryParse(coords[1], out yCoord);

                // Level units are scaled by 0.02, as Sticker.Prepare does: "{10, 5}" with zOrder 1
                // gives (0.2, 0.1, -0.01).
                relativePosition = new Vector3(xCoord * 0.02f, yCoord * 0.02f, zOrder * -0.01f);

                if (objectDictionary.Contains("attachedPlatform"))
                {
                    attachedPlatformId = (string)objectDictionary["attachedPlatform"];
                }
            }
        }

        return this;
    }

    public override RenleDex.TTObject FinalizeLoadingWithLevelObjectsDictionary(IDictionary levelObjectsDictionary)
    {
        base.FinalizeLoadingWithLevelObjectsDictionary(levelObjectsDictionary);

        // If the id is not among the level objects, attachedPlatform stays unset.
        if (levelObjectsDictionary.Contains(attachedPlatformId))
        {
            attachedPlatform = (PlatformObject)levelObjectsDictionary[attachedPlatformId];
        }

        return this;
    }
    public override void Prepare()
    {
        UpdatePostureFromAttachement();
        base.Prepare();
    }
}
