/// <summary>
/// Holds the store product identifiers for in-app purchases as eleven static strings: four helmet
/// pack sizes, four single-set unlocks plus one unlock for all sets, ad removal and a special pack.
/// </summary>
public static class IAPS
{
	public static string kIAPHelmetSmall = "com.ixtefen.renledex.helmet_small";
	public static string kIAPHelmetMedium = "com.ixtefen.renledex.helmet_medium";
	public static string kIAPHelmetLarge = "com.ixtefen.renledex.helmet_large";
	public static string kIAPHelmetInfinite = "com.ixtefen.renledex.helmet_infinite";
	
	public static string kIAPUnlockLivingRoom = "com.ixtefen.renledex.unlock_living_room";
	public static string kIAPUnlockGarage = "com.ixtefen.renledex.unlock_garage";
	public static string kIAPUnlockGameRoom = "com.ixtefen.renledex.unlock_game_room";
	public static string kIAPUnlockFitnessRoom = "com.ixtefen.renledex.unlock_fitness_room";
	public static string kIAPUnlockAllSets = "com.ixtefen.renledex.unlock_all_sets";
	
	public static string kIAPNoAds = "com.ixtefen.renledex.no_ads";
	public static string kIAPSpecialPack = "com.ixtefen.renledex.special_pack";
}
