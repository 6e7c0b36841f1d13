/// <summary>
/// Product identifiers for the Amazon store. ProductListBuilder attaches each one to its matching
/// item with SetAmazonID; the special pack gets no Amazon id.
/// </summary>
public static class IAPS_Amazon
{
	public static string kIAPHelmetSmall = "HELMET_SMALL";
	public static string kIAPHelmetMedium = "HELMET_MEDIUM";
	public static string kIAPHelmetLarge = "HELMET_LARGE";
	public static string kIAPHelmetInfinite = "HELMET_INFINITE";

	public static string kIAPUnlockLivingRoom = "UNLOCK_LIVING_ROOM";
	public static string kIAPUnlockGarage = "UNLOCK_GARAGE";
	public static string kIAPUnlockGameRoom = "UNLOCK_GAME_ROOM";
	public static string kIAPUnlockFitnessRoom = "UNLOCK_FITNESS_ROOM";
	public static string kIAPUnlockAllSets = "UNLOCK_ALL_SETS";

	public static string kIAPNoAds = "NO_ADS";
}
