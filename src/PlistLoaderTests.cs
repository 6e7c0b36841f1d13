/*
 * Declares small test holder types: an empty component, a self-nesting serializable class and a
 * component holding two plist text assets.
 */
using RenleDex;
using UnityEngine;
using System;

public class TestObject : MonoBehaviour
{
}

[Serializable]
public class NonUnityTest
{
	[SerializeField]
	public NonUnityTest innerTest;
	public int[] littleInts = new int[3] {1, 2, 3};
}

public class TTIntegrationTestCommon : MonoBehaviour
{
	public TextAsset legacyPlist;
	public TextAsset parseErrorPlist;
}
