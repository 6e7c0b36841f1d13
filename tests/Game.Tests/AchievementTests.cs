using System;
using System.Linq;
using Example;
using GooglePlayGames;
using RenleDex;
using Xunit;

namespace Game.Tests
{
	/// <summary>Achievement counters, completions and leaderboard scores through AchievementManager and the Play Games submitter.</summary>
	public class AchievementTests
	{
		static UIController UI { get { return UIController.shared; } }
		static AchievementManager Ach { get { return UI.achievementManager; } }

		/// <summary>
		/// Ids reported with progress exactly 100, that is, as completed, in the order the
		/// dictionary enumerates them.
		/// </summary>
		static string[] Completed()
		{
			return PlayGamesPlatform.ReportedProgress.Where(p => p.Value == 100).Select(p => p.Key).ToArray();
		}

		/// <summary>
		/// Only the two report collections are emptied; the counts and percentages kept in
		/// achievementStore stay as they are.
		/// </summary>
		static void Clear()
		{
			PlayGamesPlatform.ReportedProgress.Clear();
			PlayGamesPlatform.ReportedScores.Clear();
		}

		[Fact]
		public void ALevelPlayedCountsCheeseAndJumpsCompletesAtTheThresholdAndSubmitsTheScores()
		{
			var folder = Start.Boot();
			// 47 seeded cheeses plus the 3 this level gives make 50, the count at which
			// ACH_CHEESE_LOVER completes, as the restart check further down confirms.
			Ach.achievementStore.SetCount(TTAch.kTTACheeseCountKey, 47);
			Ach.GetInitialValues();
			// Cleared after seeding, so the assertions see only reports made while the level is
			// played.
			Clear();
			Host.Tap("PlayButton");
			Host.Wait(3);
			Host.Tap("KitchenPage");
			Host.Wait(2);
			Host.Tap("LevelDoor", 1);
			Host.Wait(3);
			Host.Tap();
			Host.Wait(5.5f);
			Host.Tap();
			Host.Wait(6);

			Assert.Equal(3, GameController.Instance.gsm.numCheese);
			Assert.Equal(new[] { TTAch.ACH_CHEESE_LOVER }, Completed());
			// 200 means the completion report was confirmed, not that progress passed 100.
			Assert.Equal(200, Ach.achievementStore.GetAchievementCompletionPercentage(TTAch.ACH_CHEESE_LOVER));
			int score = UI.dataCenter.gameData.ScoreForLevel(UI.activeLevel, GameMode.Casual);
			Assert.True(score > 0);
			// Scores in the order they were reported; the total equals the one level's score
			// because nothing else was scored.
			Assert.Equal(new[] { TTAch.LEAD_KITCHEN + "=" + score, TTAch.LEAD_TOTAL_SCORE + "=" + score, TTAch.LEAD_CHEESE_STASH + "=3" },
				PlayGamesPlatform.ReportedScores.Select(s => s.Key + "=" + s.Value));

			Host.Quit();
			// Booting from the same folder restarts on the saved counts: 47 + 3 = 50 cheeses, and
			// the level's one counted jump.
			Start.Boot(folder);
			Assert.Equal(50, Ach.achievementStore.GetCount(TTAch.kTTACheeseCountKey));
			Assert.Equal(1, Ach.achievementStore.GetCount(TTAch.kTTAJumpCountKey));
			Assert.Contains("leaderboards shown", Start.Output(() => Host.Tap("LeaderboardButton")));
			Assert.Contains("achievements shown", Start.Output(() => Host.Tap("AchievementsButton")));
		}

		[Fact]
		public void EachCounterCompletesItsAchievementExactlyAtItsThreshold()
		{
			Start.Boot();
			var counters = new[] {
				new { count = (Action)Ach.DidCollectCheese, key = TTAch.kTTACheeseCountKey, at = 250, ach = TTAch.ACH_CHEESE_PARTY },
				new { count = (Action)Ach.DidCollectCheese, key = TTAch.kTTACheeseCountKey, at = 1000, ach = TTAch.ACH_CHEESEMONGER },
				new { count = (Action)Ach.DidJump, key = TTAch.kTTAJumpCountKey, at = 1000, ach = TTAch.ACH_JUMPER },
				new { count = (Action)Ach.DidUsePortal, key = TTAch.kTTAPortalCountKey, at = 200, ach = TTAch.ACH_BEAM_ME_UP_SCOTTY },
				new { count = (Action)Ach.DidHelmetDestroyCat, key = TTAch.kTTAHelmetDestroyedCatCountKey, at = 10, ach = TTAch.ACH_TERMINATOR },
				new { count = (Action)Ach.DidHitTrap, key = TTAch.kTTATrapHitCountKey, at = 250, ach = TTAch.ACH_CLUMSY },
				new { count = (Action)Ach.DidHitCat, key = TTAch.kTTACatHitCountKey, at = 100, ach = TTAch.ACH_DUMMY_BOTS },
				new { count = (Action)Ach.DidHitElectricWire, key = TTAch.kTTAElectricWireHitCountKey, at = 50, ach = TTAch.ACH_JUST_A_SPARK },
				new { count = (Action)Ach.DidChangeDirection, key = TTAch.kTTADirectionChangesCountKey, at = 200, ach = TTAch.ACH_HEAD_RUSH } };
			// Each counter is seeded two below its threshold: at 250, for example, 248 becomes 249
			// with no completion, 250 completes exactly that achievement, and 251 is stored
			// without a second report. Both cheese entries share one key, and each is reseeded and
			// its reports cleared, so one achievement is checked at a time.
			foreach (var c in counters)
			{
				Clear();
				Ach.achievementStore.SetCount(c.key, c.at - 2);
				Ach.GetInitialValues();
				c.count();
				Assert.Empty(Completed());
				c.count();
				Assert.Equal(new[] { c.ach }, Completed());
				c.count();
				Assert.Equal(c.at + 1, Ach.achievementStore.GetCount(c.key));
				Assert.Single(Completed());
			}
			Clear();
			// From 0, the first helmet kill completes ACH_PAYBACK, an achievement other than
			// ACH_TERMINATOR, which the same counter completes at 10.
			Ach.achievementStore.SetCount(TTAch.kTTAHelmetDestroyedCatCountKey, 0);
			Ach.GetInitialValues();
			Ach.DidHelmetDestroyCat();
			Assert.Equal(new[] { TTAch.ACH_PAYBACK }, Completed());
		}

		[Fact]
		public void ACompletionNotConfirmedIsSentAgainAtTheNextStartAndAConfirmedOneNever()
		{
			var folder = Start.Boot();
			// Stored as 100 with nothing reported, the state of a completion whose confirmation
			// never came.
			Ach.achievementStore.SetAchievementCompletionPercentage(TTAch.ACH_BOLT, 100);
			Ach.DidCompleteAchievement(TTAch.ACH_HUNGRY);
			// One frame lets the report of ACH_HUNGRY finish, after which its stored value is 200.
			Host.Frames(1);
			Assert.Equal(200, Ach.achievementStore.GetAchievementCompletionPercentage(TTAch.ACH_HUNGRY));
			Host.Quit();
			Clear();
			Start.Boot(folder);
			// At the restart only the entry left at 100 is sent again, and it is then stored as
			// 200; ACH_HUNGRY, already at 200, is not sent.
			Assert.Equal(new[] { TTAch.ACH_BOLT }, Completed());
			Assert.Equal(200, Ach.achievementStore.GetAchievementCompletionPercentage(TTAch.ACH_BOLT));
			// Completing a confirmed achievement again adds no report, so ACH_BOLT stays the only
			// one.
			Ach.DidCompleteAchievement(TTAch.ACH_HUNGRY);
			Assert.Single(Completed());
		}

		[Fact]
		public void ScoresGoToTheRoomSetsBoardOfTheModeAndGoldenFinishesCompleteTheRoomsAchievement()
		{
			Start.Boot();
			Clear();
			var data = UI.setLevelData;
			// Only the set-2 puzzle call reports its score and its total 900; the Halloween call
			// reports neither 700 nor its total 1600.
			Ach.DidMakeNewScore(500, data.GetSetAtIndex(2), GameMode.Puzzle, 900);
			Ach.DidMakeNewScore(700, data.GetHalloweenSet(), GameMode.Casual, 1600);
			Ach.DidMakeTotalCheeseCountScore(12);
			Assert.Equal(new[] { TTAch.LEAD_FITNESS_ROOM__PUZZLE_MODE + "=500", TTAch.LEAD_TOTAL_SCORE + "=900", TTAch.LEAD_CHEESE_STASH + "=12" },
				PlayGamesPlatform.ReportedScores.Select(s => s.Key + "=" + s.Value));
			// The set-3 golden finish completes ACH_GOLDEN_GARAGE; the Christmas set's adds no
			// achievement.
			Ach.GoldenFinishForSet(data.GetSetAtIndex(3));
			Ach.GoldenFinishForSet(data.GetChristmasSet());
			Assert.Equal(new[] { TTAch.ACH_GOLDEN_GARAGE }, Completed());
		}
	}
}
