/// <summary>
/// Holds the shared key strings for logged events, the properties sent with every event, and
/// per-event parameters, so all callers spell each key the same way. PROP_ fields name the common
/// attributes, EVENT_ fields name events, and PARAMETER_ fields name values attached to an event.
/// The fields are static but neither const nor readonly, so any code can reassign one at runtime
/// and every later reader sees the new string. Keys are plain strings with no grouping, so a key
/// used for one event can also appear on another.
/// </summary>
public static class FBAConstants
{
	//COMMON ATTRIBUTES FOR ALL EVENTS
	public static string PROP_STORE_OPENS = "STORE_OPENS";
	public static string PROP_STARTS_HL_CASUAL = "STARTS_HL_CASUAL";
	public static string PROP_STARTS_HL_PUZZLE = "STARTS_HL_PUZZLE";
	public static string PROP_HCL_CASUAL = "HCL_CASUAL";
	public static string PROP_HCL_PUZZLE = "HCL_PUZZLE";
	/// <summary>
	/// In this group the stored string is not the field name minus PROP_, so match logged data by
	/// value, not by field name.
	/// </summary>
	public static string PROP_LS_NEW_MODE = "LAST_STARTED_NEW_MODE";
	public static string PROP_LS_NEW_LEVEL = "LAST_STARTED_NEW_LEVEL";
	public static string PROP_LS_OLD_MODE = "LAST_STARTED_OLD_MODE";
	public static string PROP_LS_OLD_LEVEL = "LAST_STARTED_OLD_LEVEL";

	public static string PROP_BUILD_NUMBER = "BUILD_NUMBER";
	public static string PROP_VERSION = "VERSION";

	//Events
	public static string EVENT_NEW_LS_CASUAL = "NEW_LS_CASUAL";
	/// <summary>
	/// Together with the line above, these eight event keys cover every mix of NEW or REPEAT, LS or
	/// LC, and CASUAL or PUZZLE.
	/// </summary>
	public static string EVENT_NEW_LS_PUZZLE = "NEW_LS_PUZZLE";
	public static string EVENT_REPEAT_LS_CASUAL = "REPEAT_LS_CASUAL";
	public static string EVENT_REPEAT_LS_PUZZLE = "REPEAT_LS_PUZZLE";
	public static string EVENT_NEW_LC_CASUAL = "NEW_LC_CASUAL";
	public static string EVENT_NEW_LC_PUZZLE = "NEW_LC_PUZZLE";
	public static string EVENT_REPEAT_LC_CASUAL = "REPEAT_LC_CASUAL";
	public static string EVENT_REPEAT_LC_PUZZLE = "REPEAT_LC_PUZZLE";
	
	public static string EVENT_HELMET_USED = "HELMET_USED";
	
	public static string EVENT_STORE_OPENED = "STORE_OPENED";

	//Parameters
	public static string PARAMETER_ORIGIN = "ORIGIN";

	//Events

	public static string EVENT_TRANSACTION_STARTED = "TRANSACTION_STARTED";
	//common for all store events
	public static string PARAMETER_PRODUCT_NAME = "PRODUCT_NAME";
	
	public static string PARAMETER_STARS = "STARS";
	public static string PARAMETER_DELTA_STARS = "DELTA_STARS";
	
	public static string PARAMETER_STARS_IN_LEVEL = "STARS_IN_LEVEL";
	public static string PARAMETER_SCORE = "SCORE";
	public static string PARAMETER_LEVEL = "LEVEL";
	public static string PARAMETER_FAILS = "FAILS";
	public static string PARAMETER_HELMETS = "HELMETS";
	public static string PARAMETER_REPEAT_LEVEL = "REPEAT_LEVEL";
	
	public static string PARAMETER_TYPE = "TYPE";
	public static string PARAMETER_PLACEMENT = "PLACEMENT";
	
	public static string PARAMETER_IS_PAID = "IS_PAID";
	public static string PARAMETER_PURCHASE_DRIVER = "PURCHASE_DRIVER";
	public static string PARAMETER_IAP = "IAP";

	public static string PARAMETER_FAIL_REASON = "FAIL_REASON";
	
	
	//Events
	public static string EVENT_PURCHASE_FAIL = "PURCHASE_FAIL";
	public static string EVENT_PURCHASE_RESTORE = "PURCHASE_RESTORE";

	//Special Button
	public static string EVENT_SPECIAL_BUTTON_SHOWN = "SPECIAL_BUTTON_SHOWN";
	/// <summary>
	/// Shown, click and final action are separate keys, so each step of the special button can be
	/// logged on its own.
	/// </summary>
	public static string EVENT_SPECIAL_BUTTON_CLICK = "SPECIAL_BUTTON_CLICK";
	public static string EVENT_SPECIAL_BUTTON_FINAL_ACTION = "SPECIAL_BUTTON_FINAL_ACTION";
}
