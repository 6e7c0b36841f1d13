/*
 * Holds global build settings, feature flags and debug flags, which other code reads directly;
 * AdManager reads storeType, VIDEO_REWARDS_ENABLED, USE_TEST_ADS, IGNORE_NO_ADS and
 * IGNORE_MIN_TIME_FOR_ADS. The static constructor runs after the field initializers and before
 * first use. It sets storeType to GooglePlay and derives supportsIncrementalAchievements from it.
 * Every field is a mutable static, so a runtime change affects all readers.
 */
using UnityEngine;

namespace RenleDex
{
	public static class TTConfig
	{
		//###############################
		//## Default Normal Build values
		
		//## STORE TYPE & VERSION NUMBERS
		public static string version = "108060";
		public static long   build   = 1500000226;
		
		public static string versionDisplayString = "1.8.6";

		public static StoreType storeType = StoreType.GooglePlay;
		public static bool      supportsIncrementalAchievements = false;
		
		public static int NUM_SETS = 5;
		
		public static int SPECIAL_EVENT_BASE_SET_INDEX = 50;

		public static int iOSFreeBuildNumber = 190;

		// FEATURE FLAGS //
		
		public static bool INTRO_VIDEO_ENABLED       = false;
		public static bool VIDEO_RECORDING_ENABLED   = false;
		
		/// <summary>
		/// AdManager creates its rewarded-video helper only when this is true, and
		/// CanShowRewardedVideo also requires it.
		/// </summary>
		public static bool VIDEO_REWARDS_ENABLED     = true;
		
		public static bool ICLOUD_ENABLED            = false;
		public static bool USE_SINGLE_GC_BUTTON      = false;
		
		public static bool PROGRESS_MENU_ENABLED     = false;
		
		public static bool TSHIRTS_ENABLED   = false;
		public static bool IAP_NO_ADS        = true;
		
		public static bool SPECIAL_EVENTS_ENABLED    = true;
		public static bool HALLOWEEN_EVENT_ENABLED   = false;
		public static bool CHRISTMAS_EVENT_ENABLED   = false;
		public static bool VALENTINE_EVENT_ENABLED		 = false;
		
		//########################################
		//## DEBUG FLAGS
		public static bool UNLOCK_ALL_LEVELS     				     = false;
		public static bool FORCE_ENABLE_PUZZLE_MODE			     = false;
		
		public static bool UNLOCK_ALL_SETS       				     = false;
		public static bool ALWAYS_GIVE_HELMET_REWARD 			     = false;
		
		public static bool DEBUG_ACHIEVEMENTS    				     = false;
		/// <summary>
		/// When true, AdManager skips the 30 to 90 second wait between interstitials, but removed
		/// ads still block them.
		/// </summary>
		public static bool IGNORE_MIN_TIME_FOR_ADS			     = false;
		/// <summary>
		/// When true, AdManager's adsRemoved reads false even after a no-ads purchase, so the real
		/// ad helper is created and interstitials stay eligible.
		/// </summary>
		public static bool IGNORE_NO_ADS           				   = false;
		public static bool USE_TEST_ADS            				   = false;
		public static bool FORCE_USE_AMAZON_TSHIRT_LINK			 = false;
		
		public static bool DEBUG_PERSISTENCE				     		 = false;
		
		public static bool VERBOSE_IAPS				     		       = false;
		
		public static bool TEST_RATE_US			    				  	 = false;
		
		public static bool LOCAL_NOTIFICATION_TEST           = false;
		
		public static bool FORCE_SHOW_REWARD_VIDEO_BUTTON	 	 = false;


		//Set some runtime defaults based on the build settings
		static TTConfig() {
			storeType = StoreType.GooglePlay;
			// With GooglePlay the flag ends false; any other store would set it true.
			if(storeType == StoreType.GooglePlay) {
				supportsIncrementalAchievements = false;
			} else {
				supportsIncrementalAchievements = true;
			}
		}
	}
}
