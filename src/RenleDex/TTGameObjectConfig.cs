/*
 * Config objects filled from a level dictionary. The Init* helpers read one key each and fall back
 * to a given default when the key is absent. Each subclass Init runs the base Init first and then
 * reads its own keys. Subclasses hide Init with new rather than override it, so the version that
 * runs depends on the static type of the reference.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

namespace RenleDex
{

    public class TTGameObjectConfig
    {
        public string identifier, subType;

        public bool singleUse;
        public float startValue, endValue, initialValue;
        public bool valueInitiallyIncreasing;
        public float timeFromLevelStart, cycleTime, onTime, offTime;
        public float length;

        public Vector2 initialScreenPosition;

        public TTGameObjectConfig()
        {

        }

		protected void InitFloat(IDictionary dict, string key, out float toSet, float defaultValue){
			if (dict.Contains (key)) {
				toSet = (float)Convert.ToDouble (dict [key]);
			} else {
				toSet = defaultValue;
			}
		}

		protected void InitDouble(IDictionary dict, string key, out double toSet, double defaultValue){
			if (dict.Contains (key)) {
				toSet = Convert.ToDouble (dict [key]);				
			} else {
				toSet = defaultValue;
			}
		}

		/// <summary>
		/// Direct cast: a present value of another type throws InvalidCastException instead of
		/// falling back to the default.
		/// </summary>
		protected void InitBool(IDictionary dict, string key, out bool toSet, bool defaultValue){
			if (dict.Contains (key)) {
				toSet = (bool)dict [key];				
			} else {
				toSet = defaultValue;
			}
		}

		protected void InitString(IDictionary dict, string key, out string toSet, string defaultValue){
			if (dict.Contains (key)) {
				toSet = (string)dict [key];				
			}else {
				toSet = defaultValue;
			}
		}

		protected void InitInt(IDictionary dict, string key, out int toSet, int defaultValue){
			if (dict.Contains (key)) {
				toSet = Convert.ToInt32 (dict [key]);				
			}else {
				toSet = defaultValue;
			}
		}

        static char[] pointParseSplitter = null;

        public TTGameObjectConfig Init(IDictionary dict)
        {
            if (pointParseSplitter == null)
            {
                pointParseSplitter = new char[] { ',' };
            }

			InitString (dict, "identifier", out identifier, null);
			InitString (dict, "type", out subType, null);
			InitBool (dict, "singleUse", out singleUse, false);
			InitFloat (dict, "startValue", out startValue, 0);
			InitFloat (dict, "endValue", out endValue, 0);
			InitFloat (dict, "initialValue", out initialValue, 0);
			InitBool (dict, "valueInitiallyIncreasing", out valueInitiallyIncreasing, false);
			InitFloat (dict, "timeFromLevelStart", out timeFromLevelStart, 0);
			InitFloat (dict, "cycleTime", out cycleTime, 0);
			InitFloat (dict, "onTime", out onTime, 0);
			InitFloat (dict, "offTime", out offTime, 0);
			InitFloat (dict, "length", out length, 0);

            // With the key absent, initialScreenPosition keeps its zero default.
            if (dict.Contains("initialScreenPosition"))
            {
                string initialPosition = (string)dict["initialScreenPosition"];
				Utils.TryParsePoint(initialPosition, out initialScreenPosition);
            }

            return this;
        }
    }

    public class  TTAttachableObjectConfig : TTGameObjectConfig
    {
        public string attachedPlatform;
        public double platformCoordinate;
        public bool clockwiseDirection;

        public TTAttachableObjectConfig()
        {

        }

        public new TTAttachableObjectConfig Init(IDictionary dict)
        {
            base.Init(dict);

            InitString(dict, "attachedPlatform", out attachedPlatform, null);
			InitDouble(dict, "platformCoordinate", out platformCoordinate, 0);
			// Level units to scene units by 0.02, the factor stickers use: 250 becomes 5.
			platformCoordinate *= 0.02;
			InitBool(dict, "clockwiseDirection", out clockwiseDirection, false);

            return this;
        }
    }

    public class TTPortalConfig : TTAttachableObjectConfig
    {
        public string partnerPortalId;
        public Portal.PortalType portalType;

        public TTPortalConfig()
        {

        }

        public new TTPortalConfig Init(IDictionary dict)
        {
            base.Init(dict);

            InitString(dict, "portalPartnerID", out partnerPortalId, null);
			// -1 marks a missing key, so portalType keeps its default enum value unless the level
			// gives a number of 0 or more.
			InitInt (dict, "portalType", out int type, -1);

            if (type >= 0)
            {
                portalType = (Portal.PortalType)type;
            }

            return this;
        }

    }

}
