/*
 * Builds a static sticker from a level dictionary. Init stores scale, rotation, zOrder, the sprite
 * name and a position parsed from initialScreenPosition. FinalizeLoadingWithLevelObjectsDictionary
 * fetches the sprite from the game resources. Prepare applies the stored values to the transform.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;

public class Sticker : RenleDex.TTObject {

    public SpriteRenderer spriteRenderer;
    private float scaleX, scaleY, rotation;
    protected float zOrder;
    private string spriteName;

    private Vector3 pos;

    public override RenleDex.TTObject Init(IDictionary objectDictionary, RenleDex.TTObjectType aType)
    {
		type = aType;
		if(objectDictionary.Contains("identifier")){
			identifier = (string)objectDictionary["identifier"];
		}

        // Missing keys default to scale 1, rotation 0 and zOrder 1.
        RenleDex.Utils.InitFloat(objectDictionary, "scaleX", out scaleX, 1);
        RenleDex.Utils.InitFloat(objectDictionary, "scaleY", out scaleY, 1);
        RenleDex.Utils.InitFloat(objectDictionary, "rotation", out rotation, 0);
        RenleDex.Utils.InitFloat(objectDictionary, "zOrder", out zOrder, 1);

        RenleDex.Utils.InitString(objectDictionary, "spriteName", out spriteName, string.Empty);

        Vector2 point;
        RenleDex.Utils.TryParsePoint((string)objectDictionary["initialScreenPosition"], out point);
        pos = point;

        return this;
    }

    public override RenleDex.TTObject FinalizeLoadingWithLevelObjectsDictionary(IDictionary levelObjectsDictionary)
    {
        GameResources res = GameController.Instance.gameResources;
        // The lookup uses the bare file name, so "leaf.png" is fetched as "leaf".
        string noExt = System.IO.Path.GetFileNameWithoutExtension(spriteName);

        spriteRenderer.sprite = res.GetStickerSprite(noExt);

        return this;
    }

    public override void Prepare()
    {
        transform.localScale = new Vector3(scaleX, scaleY, 1);
        // Rotation is negated for Unity's z axis.
        transform.localEulerAngles = new Vector3(0, 0, -rotation);
        pos.z = -zOrder;
        // z is set before the 0.02 scale, so zOrder 1 ends at z -0.02 and a point (100, 50) lands
        // at x 2, y 1.
        transform.localPosition = pos * 0.02f;
    }
}
