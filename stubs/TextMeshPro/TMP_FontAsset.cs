// Stand-in for TextMeshPro: a font asset that knows which characters it has.
using System.Collections.Generic;

namespace TMPro
{
	public class TMP_FontAsset : UnityEngine.Object
	{
		/// <summary>The characters the font has, set by the host; null means every character.</summary>
		public HashSet<char> characters;

		/// <summary>True when the font has every character of the text (white space always counts as present).</summary>
		public bool HasCharacters(string text)
		{
			if (characters == null || text == null)
				return true;
			foreach (char c in text)
			{
				if (!char.IsWhiteSpace(c) && !characters.Contains(c))
					return false;
			}
			return true;
		}
	}
}
