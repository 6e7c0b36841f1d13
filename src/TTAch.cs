using System;
using UnityEngine;

/// <summary>
/// Identifiers for the online games service plus local save keys; the ID strings must match what
/// the service registers, and nothing here checks that they do.
/// </summary>
public static class TTAch
{
	/// <summary>
	/// Achievement IDs are the keys of AchievementStore's completion dictionary, so renaming one
	/// orphans any progress already saved under the old value.
	/// </summary>
	public static string ACH_CHEESE_LOVER = "YOUR_ACHIEVEMENT_ID_CHEESE_LOVER"; // Cheese Lover - Collect a total of 50 Cheese
    public static string ACH_CHEESE_PARTY = "YOUR_ACHIEVEMENT_ID_CHEESE_PARTY"; // Cheese Party - Collect a total of 75 Cheese
    public static string ACH_CHEESEMONGER = "YOUR_ACHIEVEMENT_ID_CHEESEMONGER"; // Cheesemonger - Collect a total of 100 Cheese
    public static string ACH_BOLT = "YOUR_ACHIEVEMENT_ID_BOLT"; // Bolt - Walk using RenleDex 3 times
    public static string ACH_HUNGRY = "YOUR_ACHIEVEMENT_ID_HUNGRY"; // Hungry - Walk using RenleDex 7 times
    public static string ACH_LAZY = "YOUR_ACHIEVEMENT_ID_LAZY"; // Lazy - Walk using RenleDex 12 times
    public static string ACH_SHARP = "YOUR_ACHIEVEMENT_ID_SHARP"; // Sharp - Change RenleDex’s direction 5 times
    public static string ACH_HYPERACTIVE = "YOUR_ACHIEVEMENT_ID_HYPERACTIVE"; // Hyperactive - Change RenleDex’s direction 20 times
    public static string ACH_JUMPER = "YOUR_ACHIEVEMENT_ID_JUMPER"; // Jumper - Jump 3 times
    public static string ACH_HEAD_RUSH = "YOUR_ACHIEVEMENT_ID_HEAD_RUSH"; // Head Rush - Jump 12 times
    public static string ACH_PAYBACK = "YOUR_ACHIEVEMENT_ID_PAYBACK"; // Payback – Destroy a cat’s helmet
    public static string ACH_TERMINATOR = "YOUR_ACHIEVEMENT_ID_TERMINATOR"; // Terminator – Destroy 3 cats with Helmets
    public static string ACH_FLASH = "YOUR_ACHIEVEMENT_ID_FLASH"; // Flash – Destroy a cat with Trap
    public static string ACH_JUST_A_SPARK = "YOUR_ACHIEVEMENT_ID_JUST_A_SPARK"; // Just a spark – Destroy 5 cats with Traps
    public static string ACH_CLUMSY = "YOUR_ACHIEVEMENT_ID_CLUMSY"; // Clumsy – Get hit by a wire
    public static string ACH_DUMMY_BOTS = "YOUR_ACHIEVEMENT_ID_DUMMY_BOTS"; // Dummy Bots – Get hit by a wire 5 times
    public static string ACH_BUSTED = "YOUR_ACHIEVEMENT_ID_BUSTED"; // Busted – Get hit by a cat
    public static string ACH_BAD_LUCK = "YOUR_ACHIEVEMENT_ID_BAD_LUCK"; // Bad luck – Get hit by cats 11 times
    public static string ACH_CLEAN_KITCHEN = "YOUR_ACHIEVEMENT_ID_CLEAN_KITCHEN"; // Clean kitchen - Collect all cheeses in Kitchen
    public static string ACH_PERFECT_TRIP = "YOUR_ACHIEVEMENT_ID_PERFECT_TRIP"; // Perfect Trip - Complete Kitchen without getting hit
    public static string ACH_STEALTH = "YOUR_ACHIEVEMENT_ID_STEALTH"; // Stealth - Complete Kitchen without destroying cats
    public static string ACH_CAT_TRAINER = "YOUR_ACHIEVEMENT_ID_CAT_TRAINER"; // Cat trainer – Complete Kitchen without helping RenleDex
    public static string ACH_RUNNER = "YOUR_ACHIEVEMENT_ID_RUNNER"; // Runner – Complete Kitchen really fast
    public static string ACH_GOLD_MEDAL = "YOUR_ACHIEVEMENT_ID_GOLD_MEDAL"; // Gold Medal – Complete all sets with all cheeses
    public static string ACH_HIGH_VOLTAGE = "YOUR_ACHIEVEMENT_ID_HIGH_VOLTAGE"; // High Voltage – Complete a set without getting hit
    public static string ACH_WIZARD = "YOUR_ACHIEVEMENT_ID_WIZARD"; // Wizard – Complete the puzzle mode of four sets
    public static string ACH_BRAINIAC = "YOUR_ACHIEVEMENT_ID_BRAINIAC"; // Brainiac – Complete the game without using Walkthrough
    public static string ACH_PUZZLE_MASTER = "YOUR_ACHIEVEMENT_ID_PUZZLE_MASTER"; // Puzzle Master – Complete puzzle mode of all sets including bonus levels
    public static string ACH_DETECTIVE = "YOUR_ACHIEVEMENT_ID_DETECTIVE"; // Detective – Complete DLCs without skipping the tutorials/challenges
    /// <summary>
    /// Entries from here on carry no description; what unlocks them is decided by code that reports
    /// them, not by this table.
    /// </summary>
    public static string ACH_CSI_KITCHEN = "YOUR_ACHIEVEMENT_ID_CSI_KITCHEN";
    public static string ACH_CSI_LIVING_ROOM = "YOUR_ACHIEVEMENT_ID_CSI_LIVING_ROOM";
    public static string ACH_CSI_FITNESS_ROOM = "YOUR_ACHIEVEMENT_ID_CSI_FITNESS_ROOM";
    public static string ACH_CSI_GARAGE = "YOUR_ACHIEVEMENT_ID_CSI_GARAGE";
    public static string ACH_GOLDEN_KITCHEN = "YOUR_ACHIEVEMENT_ID_GOLDEN_KITCHEN";
    public static string ACH_GOLDEN_LIVING_ROOM = "YOUR_ACHIEVEMENT_ID_GOLDEN_LIVING_ROOM";
    public static string ACH_GOLDEN_FITNESS_ROOM = "YOUR_ACHIEVEMENT_ID_GOLDEN_FITNESS_ROOM";
    public static string ACH_GOLDEN_GARAGE = "YOUR_ACHIEVEMENT_ID_GOLDEN_GARAGE";
    public static string ACH_THE_OLD_WAY = "YOUR_ACHIEVEMENT_ID_THE_OLD_WAY";
    public static string ACH_BEAM_ME_UP_SCOTTY = "YOUR_ACHIEVEMENT_ID_BEAM_ME_UP_SCOTTY";
    public static string ACH_CSI_GAME_ROOM = "YOUR_ACHIEVEMENT_ID_CSI_GAME_ROOM";
    public static string ACH_GOLDEN_GAME_ROOM = "YOUR_ACHIEVEMENT_ID_GOLDEN_GAME_ROOM";
    public static string ACH_GAMER = "YOUR_ACHIEVEMENT_ID_GAMER";
    public static string ACH_WINNER = "YOUR_ACHIEVEMENT_ID_WINNER";

    //Leaderboards
    public static string LEAD_CHEESE_STASH = "YOUR_LEADERBOARD_ID_CHEESE_STASH";
    /// <summary>
    /// Each room has a casual board and a separate puzzle-mode board; the double underscore marks
    /// the puzzle variant in the name only.
    /// </summary>
    public static string LEAD_KITCHEN = "YOUR_LEADERBOARD_ID_KITCHEN";
    public static string LEAD_KITCHEN__PUZZLE_MODE = "YOUR_LEADERBOARD_ID_KITCHEN_PUZZLE_MODE";
    public static string LEAD_LIVING_ROOM = "YOUR_LEADERBOARD_ID_LIVING_ROOM";
    public static string LEAD_LIVING_ROOM__PUZZLE_MODE = "YOUR_LEADERBOARD_ID_LIVING_ROOM_PUZZLE_MODE";
    public static string LEAD_FITNESS_ROOM = "YOUR_LEADERBOARD_ID_FITNESS_ROOM";
    public static string LEAD_FITNESS_ROOM__PUZZLE_MODE = "YOUR_LEADERBOARD_ID_FITNESS_ROOM_PUZZLE_MODE";
    public static string LEAD_GARAGE = "YOUR_LEADERBOARD_ID_GARAGE";
    public static string LEAD_GARAGE__PUZZLE_MODE = "YOUR_LEADERBOARD_ID_GARAGE_PUZZLE_MODE";
    public static string LEAD_TOTAL_SCORE = "YOUR_LEADERBOARD_ID_TOTAL_SCORE";
    public static string LEAD_GAME_ROOM = "YOUR_LEADERBOARD_ID_GAME_ROOM";
    public static string LEAD_GAME_ROOM__PUZZLE_MODE = "YOUR_LEADERBOARD_ID_GAME_ROOM_PUZZLE_MODE";

    //Counts
    public static string kTTACheeseCountKey = "kTTACheeseCountKey";
    public static string kTTAJumpCountKey = "kTTAJumpCountKey";
    public static string kTTAPortalCountKey = "kTTAPortalCountKey";
    public static string kTTAHelmetDestroyedCatCountKey = "kTTAHelmetDestroyedCatCountKey";
    public static string kTTATrapHitCountKey = "kTTATrapHitCountKey";
    public static string kTTACatHitCountKey = "kTTACatHitCountKey";
    public static string kTTAElectricWireHitCountKey = "kTTAElectricWireHitCountKey";
    public static string kTTADirectionChangesCountKey = "kTTADirectionChangesCountKey";
}
