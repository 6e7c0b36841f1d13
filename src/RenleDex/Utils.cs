/*
 * Static helpers used across the game: debug logging, degree and range math, easing a value toward
 * a target, building and re-anchoring four-vertex quad meshes, reading typed settings from loosely
 * typed dictionaries, parsing "{x, y}" points, wrapping matched text in colour tags, and tinting
 * object hierarchies. GameObjectWithTexture creates an object and passes it to
 * AddTextureToGameObject. SetAnchorPointForQuad relies on that method's vertex order when it later
 * moves the corners. The Highlight methods build their markup through the matching Wrap methods,
 * and none of the methods keeps state between calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RenleDex {
	public static class Utils{
		/// <summary>
		/// Logs a header with the dictionary's ToString, then one "key: value" line per key in the
		/// dictionary's own enumeration order, then a closing marker; a null dictionary throws on
		/// the header line.
		/// </summary>
		public static void PrintDictionary(IDictionary dictionary) 
		{
			Debug.Log("<<<<< Printing dictionary: " + dictionary.ToString());
			foreach (var item in dictionary.Keys) {
				Debug.Log(item.ToString() + ": " + dictionary[item]);
			}
			 Debug.Log(">>>>>");
		}

        /// <summary>
        /// Converts degrees to radians, e.g. 90 gives about 1.5708; PI is narrowed to float before
        /// the multiply.
        /// </summary>
        public static float D_TO_R(float degrees) { return (float)System.Math.PI * (degrees / 180.0f); }

		/// <summary>
		/// Moves value toward target by rate * delta without overshooting from either side.
		/// Example: value 10, target 4, rate 2, delta 0.5 gives max(9, 4) = 9, while value 4.5 with
		/// the same step gives max(3.5, 4) = 4. A value equal to target takes the else branch and
		/// stays there as long as the step is not negative.
		/// </summary>
		public static void RecoverValue(ref float value, float target, float rate, float delta) {
            if (value > target) {
                value = Mathf.Max(value - rate * delta, target);
            } else {
                value = Mathf.Min(value + rate * delta, target);
            }
        }

        private static char[] pointParseSplitter = new char[]{','};

		/// <summary>
		/// Inclusive range test that accepts the bounds in either order, so (5, 0, 10) and (5, 10,
		/// 0) are both true, and a value equal to either bound counts as inside.
		/// </summary>
		public static bool IS_BETWEEN(float value, float first, float second) { return (first <= value && value <= second) || (second <= value && value <= first); }

		/// <summary>
		/// Scales uniformly by the larger axis ratio so the sprite covers worldSize and overflows
		/// on the other axis. Example: a 4x2 sprite for a 10x10 area gets max(2.5, 5) = 5 and
		/// becomes 20x10. The previous scale is replaced, not multiplied, and Z is reset to 1.
		/// </summary>
		public static void AspectFit(SpriteRenderer sr, Vector2 worldSize) 
        {
            Vector3 containerSize = sr.sprite.bounds.size;
            float scale = Mathf.Max(worldSize.x/containerSize.x, worldSize.y/containerSize.y);
            sr.transform.localScale = new Vector3(scale, scale, 1);
        }

        /// <summary>
        /// Assigning transform.parent keeps the new object's world position at the origin, so its
        /// local position under parent is whatever offset cancels the parent's placement.
        /// </summary>
        public static GameObject GameObjectWithSprite(Sprite sprite, Transform parent) 
        {
            GameObject ret = new GameObject();
            ret.AddComponent<SpriteRenderer>().sprite = sprite;
            ret.transform.parent = parent;
            return ret;
        }


        /// <summary>
        /// The new object is left at the scene root; size and yBiteFromBottom behave as in
        /// AddTextureToGameObject.
        /// </summary>
        public static GameObject GameObjectWithTexture(Texture tex, Material mat, Vector2 size, float yBiteFromBottom = 0f) {
            GameObject ret = new GameObject();
            return AddTextureToGameObject(ret, tex, mat, size, yBiteFromBottom);
        }

        /// <summary>
        /// Shifts a four-vertex quad so the anchor fractions land on the local origin, where (0,0)
        /// is bottom-left, keeping the width and height from the mesh bounds. Example: a 2x1 quad
        /// with anchor (0.5, 0) spans x from -1 to 1 and y from 0 to 1. The corner order is
        /// bottom-left, bottom-right, top-left, top-right, matching AddTextureToGameObject so its
        /// triangles and UVs still line up.
        /// </summary>
        public static void SetAnchorPointForQuad(GameObject go, Vector2 anchorPoint) {
            var mf = go.GetComponent<MeshFilter>();
            if (mf != null && mf.mesh != null) {
                // mesh.vertices hands back a copy, so the edited array only takes effect when it
                // is assigned back below.
                var verts = mf.mesh.vertices;
                // A mesh with any other vertex count, or a missing MeshFilter, falls through to
                // the error log and leaves the mesh untouched.
                if (verts.Length == 4) {
                    var size = mf.mesh.bounds.size;
                    var wid = size.x;
                    var hei = size.y;
                    verts[0] = new Vector3(-wid * anchorPoint.x, -hei * anchorPoint.y, 0);
                    verts[1] = new Vector3(wid * (1-anchorPoint.x), -hei * anchorPoint.y, 0);
                    verts[2] = new Vector3(-wid * anchorPoint.x, hei * (1-anchorPoint.y), 0);
                    verts[3] = new Vector3(wid * (1-anchorPoint.x), hei * (1-anchorPoint.y), 0);
                    mf.mesh.vertices = verts;
                    return;
                }
            }
            Debug.LogError("SetAnchorPointForQuad called for invalid GameObject");
        }

        /// <summary>
        /// Adds a MeshRenderer and MeshFilter to ret and fills the mesh with one quad centred on
        /// the origin. A null tex means the material's current main texture provides the size. A
        /// negative size component means that axis uses the texture's own size in world units,
        /// which is pixels divided by Constants.PixelsPerUnit. yBiteFromBottom removes that
        /// fraction of the height from the bottom in both the geometry and the UVs.
        /// </summary>
        public static GameObject AddTextureToGameObject(GameObject ret,
                                                        Texture tex,
                                                        Material mat, 
                                                        Vector2 size, 
                                                        float yBiteFromBottom = 0f) 
        {
            var mr = ret.AddComponent<MeshRenderer>();
            mr.material = mat;
            // Without a tex argument, mat must already hold a main texture, because its width and
            // height are read below.
            if (tex != null) {
                mat.mainTexture = tex;
            } else {
                tex = mat.mainTexture;
            }

            var mesh = ret.AddComponent<MeshFilter>().mesh;
            float wid = tex.width / Constants.PixelsPerUnit;
            float hei = tex.height / Constants.PixelsPerUnit;
            float meshW = (size.x < 0) ? wid : size.x;
            float meshH = (size.y < 0) ? hei : size.y;
            // Corners go bottom-left, bottom-right, top-left, top-right; only the bottom edge
            // moves with the bite. Example: meshH 2 and bite 0.25 put the bottom at 2 * (0.25 -
            // 0.5) = -0.5, while the top stays at 1.
            mesh.vertices = new Vector3[] {
                new Vector3(-meshW * .5f, meshH * (yBiteFromBottom - .5f), 0),
                new Vector3(meshW * .5f, meshH * (yBiteFromBottom - .5f), 0),
                new Vector3(-meshW * .5f,  meshH * .5f, 0),
                new Vector3(meshW * .5f,  meshH * .5f, 0),
            };
            // Seen from -Z, 0-2-1 and 2-3-1 both run clockwise, which Unity treats as
            // front-facing, matching the normals below.
            mesh.triangles = new int[] {
                0, 2, 1, // front
                2, 3, 1, // front
            };
            // All four normals point to -Z so lighting treats the quad as facing a viewer that
            // looks along +Z.
            var normals = new Vector3[4];
            for (int i = 0 ; i < 4 ; ++i) {
                normals[i] = -Vector3.forward;
            }
            mesh.normals = normals;
            // V starts at the bite so the texture is trimmed exactly like the geometry. U runs to
            // meshW / wid: a mesh wider than the texture's natural width (meshW 4, wid 2 gives U
            // up to 2) repeats it only under a repeating wrap mode, and a narrower one crops it.
            mesh.uv = new Vector2[] {
                new Vector2(0, yBiteFromBottom),
                new Vector2(meshW/wid, yBiteFromBottom),
                new Vector2(0, 1),
                new Vector2(meshW/wid, 1),
            };
            return ret;
        }

        public static void InitFloat(IDictionary dict, string key, out float toSet, float defaultValue) 
		{
			if (dict.Contains(key)) {
                toSet = (float)Convert.ToDouble(dict[key]);
            } else {
                toSet = defaultValue;
            }
		}

        /// <summary>
        /// Same lookup as InitFloat without narrowing to float.
        /// </summary>
        public static void InitDouble(IDictionary dict, string key, out double toSet, double defaultValue) 
		{
			if (dict.Contains(key)) {
                toSet = Convert.ToDouble(dict[key]);
            } else {
                toSet = defaultValue;
            }
		}

		/// <summary>
		/// Unlike the numeric readers this unboxes directly, so the stored value must be a boxed
		/// bool; a null value or any other type throws.
		/// </summary>
		public static void InitBool(IDictionary dict, string key, out bool toSet, bool defaultValue) 
		{
			if (dict.Contains(key)) {
                toSet = (bool)dict[key];
            } else {
                toSet = defaultValue;
            }
		}

        /// <summary>
        /// A present value must be a string or null, and a stored null is returned as null rather
        /// than replaced by defaultValue.
        /// </summary>
        public static void InitString(IDictionary dict, string key, out string toSet, string defaultValue) 
		{
			if (dict.Contains(key)) {
                toSet = (string)dict[key];
            } else {
                toSet = defaultValue;
            }
		}

		/// <summary>
		/// Reads a point written as "{x, y}", e.g. "{12.5, -3}". Returns false and a zero point when the
		/// text is not two numbers.
		/// </summary>
		public static bool TryParsePoint(string text, out Vector2 point)
		{
			point = Vector2.zero;
			if (text == null) {
				return false;
			}
			// Braces are stripped after outer whitespace is trimmed, so " {1,2} " and "1,2" both
			// split into two parts.
			string[] parts = text.Trim().TrimStart('{').TrimEnd('}').Split(',');
			float x, y;
			var style = System.Globalization.NumberStyles.Float;
			var culture = System.Globalization.CultureInfo.InvariantCulture;
			// NumberStyles.Float allows spaces, a sign and an exponent around each number, and the
			// invariant culture fixes "." as the decimal mark. Because of that, "{1,5, 2}" splits
			// into three parts and fails rather than being read as 1.5.
			if (parts.Length != 2 || !float.TryParse(parts[0], style, culture, out x) || !float.TryParse(parts[1], style, culture, out y)) {
				return false;
			}
			point = new Vector2(x, y);
			return true;
		}

		/// <summary>
		/// Maps 0..255 channels to 0..1 floats without clamping, e.g. (255, 128, 0, 255) gives (1,
		/// about 0.502, 0, 1).
		/// </summary>
		public static Color ColorFrom255Color(int r, int g, int b, int a) 
		{
			return new Color(r/255.0f, g/255.0f, b/255.0f, a/255.0f);
		}

		/// <summary>
		/// Writes a unit square centred on the origin whose top edge is shifted right by skewX. The
		/// vertex order is bottom-left, top-right, bottom-right, top-left, and the mesh's triangles
		/// and UVs are left as they were.
		/// </summary>
		public static void SetSkewX(float skewX, Mesh mesh) 
		{
			mesh.vertices = new []{new Vector3(-.5f, -.5f, 0), new Vector3(.5f + skewX, .5f, 0), new Vector3(.5f, -.5f, 0), new Vector3(-.5f + skewX, .5f, 0)};
		}

		/// <summary>
		/// Wraps only the first case-insensitive match, inserting textToHighlight itself, so the
		/// result takes the caller's casing. Example: ("Tap the Star", "star") gives "Tap the " +
		/// tag + "star&lt;/color&gt;". No match returns fullText unchanged. An empty
		/// textToHighlight matches at index 0 and puts an empty tag pair in front.
		/// </summary>
		public static string HighlightInOrange(string fullText, string textToHighlight)
		{
		    string retVal = fullText;
		    int indexOfTextToHighlight = fullText.IndexOf(textToHighlight, StringComparison.InvariantCultureIgnoreCase);
		    int lengthOfTextToHighlight = textToHighlight.Length; 
		    if(indexOfTextToHighlight >= 0 && ((indexOfTextToHighlight + lengthOfTextToHighlight) <= fullText.Length))
		    {
		        retVal = fullText.Substring(0, indexOfTextToHighlight) + RenleDex.Utils.WrapInTTOrangeColorTag(textToHighlight) + fullText.Substring(indexOfTextToHighlight + lengthOfTextToHighlight);
		    } 
		    return retVal;
		}
		
		/// <summary>
		/// Same as HighlightInOrange with the yellow tag.
		/// </summary>
		public static string HighlightInYellow(string fullText, string textToHighlight)
		{
		    string retVal = fullText;
		    int indexOfTextToHighlight = fullText.IndexOf(textToHighlight, StringComparison.InvariantCultureIgnoreCase);
		    int lengthOfTextToHighlight = textToHighlight.Length; 
		    if(indexOfTextToHighlight >= 0 && ((indexOfTextToHighlight + lengthOfTextToHighlight) <= fullText.Length))
		    {
		        retVal = fullText.Substring(0, indexOfTextToHighlight) + RenleDex.Utils.WrapInTTYellowColorTag(textToHighlight) + fullText.Substring(indexOfTextToHighlight + lengthOfTextToHighlight);
		    } 
		    return retVal;
		}

		/// <summary>
		/// The closing "&lt;/color&gt;" is fixed, so the pair balances only when the constant is a
		/// single opening colour tag.
		/// </summary>
		public static string WrapInTTOrangeColorTag(string text)
		{
			return Constants.TTOrangeColorTag + text + "</color>";
		}

		public static string WrapInTTYellowColorTag(string text)
		{
			return Constants.TTYellowColorTag + text + "</color>";
		}

		/// <summary>
		/// Returns true when a 0..1 draw falls below trueChance, so 0 or less never returns true.
		/// Random.Range with floats can return 1, so exactly 1 is true on almost every draw but not
		/// all.
		/// </summary>
		public static bool RandomBool(float trueChance = 0.5f)
		{
			return UnityEngine.Random.Range(0f, 1f) < trueChance;
		}

		/// <summary>
		/// Changes only alpha, keeping each colour's RGB, on SpriteRenderers and TextMeshPro labels
		/// of go and its descendants. GetComponentsInChildren without arguments skips inactive
		/// objects, so hidden children keep their old alpha. A null go is ignored.
		/// </summary>
		public static void RecursiveSetAlphaForSpriteAndLabels(this GameObject go, float a)
		{
			if (go == null) {
                return;
            }
            SpriteRenderer[] srs = go.GetComponentsInChildren<SpriteRenderer>();
            foreach (var sr in srs) {
                var c = sr.color;
                c.a = a;
                sr.color = c;
            }

            var labels = go.GetComponentsInChildren<TMPro.TextMeshPro>();
            foreach (var lbl in labels) {
                var c = lbl.color;
                c.a = a;
                lbl.color = c;
            }
		}

		/// <summary>
		/// Replaces the whole colour, alpha included, on the same active renderers and labels as
		/// the alpha setter.
		/// </summary>
		public static void RecursiveSetColorForSpriteAndLabels(this GameObject go, Color c)
		{
			if (go == null) {
                return;
            }
            SpriteRenderer[] srs = go.GetComponentsInChildren<SpriteRenderer>();
            foreach (var sr in srs) {
                sr.color = c;
            }

            var labels = go.GetComponentsInChildren<TMPro.TextMeshPro>();
            foreach (var lbl in labels) {
                lbl.color = c;
            }
		}

		/// <summary>
		/// Nested Dictionary&lt;string, object&gt; values are copied recursively, so edits to them
		/// in the copy don't reach the original. Every other value, lists included, is shared
		/// between the two. The new dictionaries use the default key comparer rather than dict's.
		/// </summary>
		public static Dictionary<string, object> RecursiveCopyDict(Dictionary<string, object> dict) {
            Dictionary<string, object> copiedDict = new Dictionary<string, object>(dict);
            // Reading dict while writing copiedDict is allowed because only the copy changes.
            foreach(string key in dict.Keys) {
                object elem = dict[key];
                if (elem is Dictionary<string, object>) {
                    copiedDict[key] = RecursiveCopyDict((Dictionary<string, object>)elem);
                }
            }
            return copiedDict;
        }

        /// <summary>
        /// A null dict or missing key gives false. Convert.ToBoolean turns "true"/"false" strings
        /// and numbers (nonzero is true) into bools, turns a null value into false, and throws for
        /// other strings.
        /// </summary>
        public static bool GetBoolFromDict(Dictionary<string, object> dict, string key) {
            if (dict != null && dict.ContainsKey(key)) {
                return Convert.ToBoolean(dict[key]);
            }

            // default return value
            return false;
        }

        /// <summary>
        /// A null dict or missing key gives 0. Convert.ToInt32 rounds halves to even, so 2.5 gives
        /// 2 and 3.5 gives 4, and it throws OverflowException outside the int range.
        /// </summary>
        public static int GetIntFromDict(Dictionary<string, object> dict, string key) {
            if (dict != null && dict.ContainsKey(key)) {
                return Convert.ToInt32(dict[key]);
            }

            // default return value
            return 0;
        }

        /// <summary>
        /// The caller builds logMessage whether or not it gets logged.
        /// </summary>
        public static void TTLog(bool shouldLog, string logMessage) {
            if (shouldLog) {
                Debug.Log(logMessage);
            }
        }
	}
}
