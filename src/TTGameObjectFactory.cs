/*
 * Turns one level object's dictionary into a live object. The "objectType" string is checked
 * against TTObjectType and mapped to its prefab field by PrefabForType. That prefab is cloned,
 * activated, and initialised through TTObject.Init with the dictionary and the parsed type. The
 * static Instance, set in Awake, gives other code the factory of the scene, and every failure
 * returns null, so callers must check the result.
 */
using System;
using System.Collections;
using UnityEngine;
using RenleDex;

/// <summary>
/// Makes the level objects: the kind comes from the "objectType" entry of the object's
/// dictionary (a TTObjectType member name), the object is a clone of that kind's prefab.
/// </summary>
public class TTGameObjectFactory : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake, so it is null until a factory has woken, and it holds whichever factory
	/// woke last.
	/// </summary>
	public static TTGameObjectFactory Instance;

	/// <summary>
	/// Each prefab field answers one TTObjectType member in PrefabForType; a field left empty makes
	/// that kind fail with a logged error.
	/// </summary>
	public GameObject playerPrefab;
	public GameObject cheesePrefab;
	public GameObject movingCheesePrefab;
	public GameObject directionalCheesePrefab;
	public GameObject flipFlopCheesePrefab;
	public GameObject glassCheesePrefab;
	public GameObject stackedCheesePrefab;
	public GameObject timedCheesePrefab;
	public GameObject trapPrefab;
	public GameObject movingTrapPrefab;
	public GameObject verticalTrapPrefab;
	public GameObject movingEnemyPrefab;
	public GameObject electricWirePrefab;
	public GameObject exitDoorPrefab;
	public GameObject movingExitDoorPrefab;
	public GameObject doorKeyPrefab;
	public GameObject directionSwitchPrefab;
	public GameObject portalPrefab;
	public GameObject treadmillPrefab;
	public GameObject mobilePlatformPrefab;
	public GameObject platformPrefab;
	public GameObject stickerPrefab;
	public GameObject attachableStickerPrefab;

	void Awake() {
		Instance = this;
	}

	/// <summary>
	/// Returns the initialized object, or null (logged) for an unknown kind, a kind without a
	/// prefab, a prefab without a TTObject or an object without an identifier.
	/// </summary>
	public TTObject GetGameObjectFromDictionary(IDictionary objectDictionary) {
		// A value that is not a string becomes null through the as cast and is reported as
		// unknown, like a missing key.
		string typeName = objectDictionary.Contains("objectType") ? objectDictionary["objectType"] as string : null;
		// IsDefined with a string matches member names exactly and case-sensitively, so "cheese"
		// or a numeric string such as "1" is rejected here.
		if (typeName == null || !Enum.IsDefined(typeof(TTObjectType), typeName)) {
			Debug.LogError("TTGameObjectFactory - unknown object type: " + typeName);
			return null;
		}

		// Cannot throw, as the name was just matched to a member.
		TTObjectType objectType = (TTObjectType)Enum.Parse(typeof(TTObjectType), typeName);
		GameObject prefab = PrefabForType(objectType);
		if (prefab == null) {
			Debug.LogError("TTGameObjectFactory - no prefab for object type: " + typeName);
			return null;
		}

		GameObject clone = Instantiate(prefab);
		// If the prefab is stored inactive, the clone's components wake here, before Init runs.
		clone.SetActive(true);
		// Looks only on the clone's root object, not its children.
		TTObject ttObject = clone.GetComponent<TTObject>();
		if (ttObject == null) {
			Debug.LogError("TTGameObjectFactory - prefab without a TTObject for object type: " + typeName);
			// Destroy takes effect at the end of the frame, but the null return keeps the clone
			// out of the caller's hands.
			Destroy(clone);
			return null;
		}

		ttObject.Init(objectDictionary, objectType);
		// TTGameObject copies identifier from its config during Init, so a dictionary without one
		// ends here.
		if (ttObject.identifier == null) {
			Debug.LogError("TTGameObjectFactory - object without identifier, type: " + typeName);
			Destroy(clone);
			return null;
		}
		return ttObject;
	}

	/// <summary>
	/// A member with no case, such as one added later, falls to default and is reported as having
	/// no prefab.
	/// </summary>
	GameObject PrefabForType(TTObjectType objectType) {
		switch (objectType) {
			case TTObjectType.Player: return playerPrefab;
			case TTObjectType.Cheese: return cheesePrefab;
			case TTObjectType.MovingCheese: return movingCheesePrefab;
			case TTObjectType.DirectionalCheese: return directionalCheesePrefab;
			case TTObjectType.FlipFlopCheese: return flipFlopCheesePrefab;
			case TTObjectType.GlassCheese: return glassCheesePrefab;
			case TTObjectType.StackedCheese: return stackedCheesePrefab;
			case TTObjectType.TimedCheese: return timedCheesePrefab;
			case TTObjectType.Trap: return trapPrefab;
			case TTObjectType.MovingTrap: return movingTrapPrefab;
			case TTObjectType.VerticalTrap: return verticalTrapPrefab;
			case TTObjectType.MovingEnemy: return movingEnemyPrefab;
			case TTObjectType.ElectricWire: return electricWirePrefab;
			case TTObjectType.ExitDoor: return exitDoorPrefab;
			case TTObjectType.MovingExitDoor: return movingExitDoorPrefab;
			case TTObjectType.DoorKey: return doorKeyPrefab;
			case TTObjectType.DirectionSwitch: return directionSwitchPrefab;
			case TTObjectType.Portal: return portalPrefab;
			case TTObjectType.Treadmill: return treadmillPrefab;
			case TTObjectType.MobilePlatform: return mobilePlatformPrefab;
			case TTObjectType.Platform: return platformPrefab;
			case TTObjectType.Sticker: return stickerPrefab;
			case TTObjectType.AttachableSticker: return attachableStickerPrefab;
			default: return null;
		}
	}
}
