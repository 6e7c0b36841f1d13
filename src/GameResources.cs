using UnityEngine;

/// <summary>
/// The art of one room set: background, platform corner sprites and line materials, door
/// sprites of the event sets, stickers, and the set's extra prefabs.
/// </summary>
public class GameResources : MonoBehaviour {
	public Sprite backgroundImage;
	public GameObject snowEffectPrefab;
	public GameObject rosePrefab;

	public Sprite convexCorner;
	public Sprite convexLight;
	public Sprite convexDark;
	public Sprite convexDarkToLight;
	public Sprite convexLightToDark;
	public Sprite concaveCorner;
	public Sprite concaveLight;
	public Sprite concaveDark;
	public Sprite concaveDarkToLight;
	public Sprite concaveLightToDark;

	public Material lineLight;
	public Material lineShadow;
	public Material platformBodyMaskMaterial;
	public bool disableRightStraightBevelEmboss;

	public Sprite halloweenDoorOpen;
	public Sprite halloweenDoorClosed;

	public Sprite[] stickerSprites = new Sprite[0];

	/// <summary>
	/// The sticker sprite with that name, or null (logged) when there is none.
	/// </summary>
	public Sprite GetStickerSprite(string spriteName) {
		foreach (Sprite sprite in stickerSprites) {
			if (sprite != null && sprite.name == spriteName) {
				return sprite;
			}
		}
		Debug.LogWarning("GameResources - no sticker sprite named " + spriteName);
		return null;
	}
}
