/*
 * Exposes a public list of strings that Unity serializes and shows in the Inspector.
 */
using UnityEngine;
using System.Collections.Generic;

using RenleDex.Levels;

public class TTPrefabLister : MonoBehaviour
{
	public List<string> prefabsToList;
}
