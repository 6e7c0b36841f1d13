/*
 * Builds a cached list of SpecialButtonType names, and gives a SpecialButton its controller and
 * side through Init.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using RenleDex;
using RenleDex.Utilities;

public static class SpecialButtonTypes
{
    private static List<string> _specialButtonKeys = null;
    public static List<string> specialButtonKeys
    {
        get
        {
            // Filled on first access only, in Enum.GetValues order and without Invalid. The same
            // list instance is returned afterwards, so a caller's changes persist for every later
            // caller.
            if(_specialButtonKeys == null)
            {
                _specialButtonKeys = new List<string>(2);
                Array values = Enum.GetValues(typeof(SpecialButtonType)); 
                foreach(SpecialButtonType sbType in values)
                {
                    if(sbType != SpecialButtonType.Invalid)
                    {
                        _specialButtonKeys.Add(sbType.ToString());
                    }
                }
            }
            return _specialButtonKeys;
        }
    }
}

public class SpecialButton : MonoBehaviour
{
    protected ISpecialButtonController controller;
    public bool leftSide = false;

    #region Initializations

    public void Init(ISpecialButtonController aController, bool aLeftSide)
    {
        this.controller = aController;
        // Replaces any leftSide value set in the Inspector.
        this.leftSide = aLeftSide;
    }
    #endregion
}
