/*
 * Three static tables drive the routing: totals marks which stat events accumulate, statGoals
 * lists the thresholds checked after a stat changes, and eventAchievements maps one-off events to
 * a single achievement. TriggerEvent and TriggerStatEvent read and write stats through
 * PigEatBallGame.Stats and unlock through PigEatBallGame.Achievements. TriggerGenericEvent only
 * forwards to AnalyticsManager.Instance. Every entry point quietly skips a service that is null
 * rather than failing.
 */
using System.Collections.Generic;

/// <summary>
/// Turns gameplay events into stats and achievements, and menu events into analytics records.
/// A stat event either adds its value to a lifetime total or reports a value reached in one go
/// (a count within a window, a time, a distance), of which the best is kept.
/// </summary>
public static class EventsManager
{
	/// <summary>
	/// One achievement, reached once its stat is at or above threshold; the threshold is a float
	/// because stats are read and written as floats.
	/// </summary>
	private struct Goal
	{
		public float threshold;
		public AchievementName achievement;

		public Goal(float threshold, AchievementName achievement)
		{
			this.threshold = threshold;
			this.achievement = achievement;
		}
	}

	/// <summary>
	/// Stat events listed here add each reported value to the stored stat; every other stat event
	/// keeps only the largest value reported.
	/// </summary>
	private static readonly HashSet<EventName> totals = new HashSet<EventName>
	{
		EventName.PearlWon, EventName.BallsEaten, EventName.BallsBarfed, EventName.BlocksBroken,
		EventName.ItemsTrashed, EventName.TorchBarfs, EventName.LevelsGold, EventName.GotPowerup
	};

	/// <summary>
	/// All goals of one event are checked on each report, so a stat that jumps past several
	/// thresholds unlocks each of them in the same call.
	/// </summary>
	private static readonly Dictionary<EventName, Goal[]> statGoals = new Dictionary<EventName, Goal[]>
	{
		{ EventName.PearlWon, new Goal[] { new Goal(1, AchievementName.WIN_1_PEARL) } },
		{ EventName.BallsEaten, new Goal[] { new Goal(1000, AchievementName.EAT_1000_BALLS), new Goal(10000, AchievementName.EAT_10000_BALLS) } },
		{ EventName.BallsBarfed, new Goal[] { new Goal(1000, AchievementName.BARF_1000_BALLS), new Goal(10000, AchievementName.BARF_10000_BALLS) } },
		{ EventName.BlocksBroken, new Goal[] { new Goal(1000, AchievementName.BREAK_1000_BLOCKS), new Goal(10000, AchievementName.BREAK_10000_BLOCKS) } },
		{ EventName.ItemsTrashed, new Goal[] { new Goal(10, AchievementName.TRASH_10_ITEMS) } },
		// PlayerProgress.DisguiseAcquiredCount counts disguises 1 to 37.
		{ EventName.TotalDisguises, new Goal[] { new Goal(10, AchievementName.COLLECT_10_DISGUISES), new Goal(37, AchievementName.COLLECT_ALL_DISGUISES) } },
		{ EventName.TorchBarfs, new Goal[] { new Goal(10, AchievementName.BARF_10_TORCHES) } },
		{ EventName.SpitPBInto3, new Goal[] { new Goal(3, AchievementName.SPIT_PILLBUG_INTO_3_OTHERS) } },
		{ EventName.VacuumSpikes, new Goal[] { new Goal(4, AchievementName.VACUUM_4_SPIKES) } },
		// The barfing timer runs in frame steps of milliseconds; ten seconds make a barf fest.
		{ EventName.PBBarffest, new Goal[] { new Goal(10000, AchievementName.PILLBUG_BARFFEST) } },
		{ EventName.SpitBombs1Sec, new Goal[] { new Goal(3, AchievementName.SPIT_3_BOMBS_1_SECOND) } },
		{ EventName.FreeYummies1Sec, new Goal[] { new Goal(3, AchievementName.FREE_3_YUMMIES_1_SECOND) } },
		{ EventName.BounceCue7Times, new Goal[] { new Goal(7, AchievementName.BOUNCE_CUE_7_TIMES) } },
		{ EventName.BullChase60Seconds, new Goal[] { new Goal(60, AchievementName.BULL_LONG_CHASE) } },
		// Callers give no distance; a dart flying more than the game's width (1920) counts as far away.
		{ EventName.DartPillbugFar, new Goal[] { new Goal(1920, AchievementName.DART_PILLBUG_FAR_AWAY) } },
		{ EventName.LevelsGold, new Goal[] { new Goal(10, AchievementName.BEAT_10_LEVELS_GOLD), new Goal(20, AchievementName.BEAT_20_LEVELS_GOLD) } },
		{ EventName.GotPowerup, new Goal[] { new Goal(1, AchievementName.GET_POWERUP), new Goal(10, AchievementName.GET_10_POWERUPS) } },
		{ EventName.EachPowerup, new Goal[] { new Goal(1, AchievementName.ONE_EACH_POWERUP), new Goal(5, AchievementName.FIVE_EACH_POWERUP) } },
		{ EventName.SpacePillbug, new Goal[] { new Goal(1, AchievementName.SPACE_PILLBUG) } },
		{ EventName.AllGhostsEaten, new Goal[] { new Goal(1, AchievementName.EAT_ALL_GHOSTS) } },
	};

	/// <summary>
	/// Looked up only by TriggerEvent; an event absent here still gets its counter raised there.
	/// </summary>
	private static readonly Dictionary<EventName, AchievementName> eventAchievements = new Dictionary<EventName, AchievementName>
	{
		{ EventName.Boss1Beat, AchievementName.BOSS_1_BEAT },
		{ EventName.Boss2Beat, AchievementName.BOSS_2_BEAT },
		{ EventName.Boss3Beat, AchievementName.BOSS_3_BEAT },
		{ EventName.Boss4Beat, AchievementName.BOSS_4_BEAT },
		{ EventName.Boss5Beat, AchievementName.BOSS_5_BEAT },
		{ EventName.Boss6Beat, AchievementName.BOSS_6_BEAT },
		{ EventName.BurnPillbug, AchievementName.BURN_PILLBUG },
		{ EventName.DartPillbug, AchievementName.DART_PILLBUG },
		{ EventName.DartPillbugImmediate, AchievementName.DART_PILLBUG_IMMEDIATE },
		{ EventName.DancePillbug, AchievementName.DANCE_PILLBUG },
		{ EventName.ShrimpSliding, AchievementName.SHRIMP_SLIDING },
		{ EventName.ClearGoldClam, AchievementName.CLEAR_GOLD_CLAM },
		{ EventName.SpitBombLastSec, AchievementName.SPIT_BOMB_LAST_SECOND },
		{ EventName.HitSelfWithDart, AchievementName.HIT_SELF_WITH_DART },
		{ EventName.AteOnlyAtMaxBoost, AchievementName.ATE_ONLY_AT_MAX_BOOST },
		{ EventName.NeverBoosted, AchievementName.NEVER_BOOSTED },
		{ EventName.WonAMultiPlayerLevel, AchievementName.WIN_A_MULTIPLAYER_LEVEL },
		{ EventName.GotBetterTime, AchievementName.GET_BETTER_TIME },
		{ EventName.AllGoldWorld, AchievementName.ALL_GOLD_WORLD },
		{ EventName.AllGoldGame, AchievementName.ALL_GOLD_GAME },
		{ EventName.HelpedKim, AchievementName.HELP_KIM },
		{ EventName.SavedLevel, AchievementName.SAVE_LEVEL },
		{ EventName.BrokeLastBramble, AchievementName.BREAK_ALL_BRAMBLES },
		{ EventName.NoCPUStars, AchievementName.STAR_CHASE_PERFECT },
	};

	/// <summary>
	/// A one-off event; counts it as a stat and unlocks its achievement, if it has one.
	/// </summary>
	public static void TriggerEvent(EventName eventName)
	{
		if (PigEatBallGame.Stats != null)
		{
			// Each call adds one, so the stat of a one-off event counts how often it happened.
			PigEatBallGame.Stats.SetStat(eventName, PigEatBallGame.Stats.GetStat(eventName) + 1f);
		}
		AchievementName achievement;
		// Unlocking does not depend on Stats, so an achievement can still unlock when no stats
		// service exists.
		if (PigEatBallGame.Achievements != null && eventAchievements.TryGetValue(eventName, out achievement))
		{
			PigEatBallGame.Achievements.Unlock(achievement);
		}
	}

	public static void TriggerStatEvent(EventName eventName, float value)
	{
		// Without a stat there is nothing to compare with the goals, so the achievements are
		// skipped as well.
		if (PigEatBallGame.Stats == null)
		{
			return;
		}
		float stat = PigEatBallGame.Stats.GetStat(eventName);
		// For example, BallsEaten at 950 with value 60 becomes 1010 and passes the 1000 goal;
		// VacuumSpikes at a best of 3 stays 3 for value 2, and becomes 4 for value 4, passing its
		// goal of 4.
		if (totals.Contains(eventName))
		{
			stat += value;
		}
		else if (value > stat)
		{
			stat = value;
		}
		// The stat is written back even when a lower best-of value left it unchanged.
		PigEatBallGame.Stats.SetStat(eventName, stat);

		if (PigEatBallGame.Achievements == null)
		{
			return;
		}
		// A pill bug is full of barf at its maximum sick count.
		if (eventName == EventName.FillPBBarf && stat >= PillBugBase.SICK_COUNT_MAX)
		{
			// FillPBBarf is not in totals, so stat here is the largest sick count reported; it has
			// no statGoals entry and is checked on its own.
			PigEatBallGame.Achievements.Unlock(AchievementName.FILL_PILLBUG_BARF);
		}
		Goal[] goals;
		if (statGoals.TryGetValue(eventName, out goals))
		{
			for (int i = 0; i < goals.Length; i++)
			{
				// A goal already met stays met on later reports, so its Unlock is called again
				// each time the event is reported.
				if (stat >= goals[i].threshold)
				{
					PigEatBallGame.Achievements.Unlock(goals[i].achievement);
				}
			}
		}
	}

	public static void TriggerGenericEvent(EventName eventName, Dictionary<string, object> parameters)
	{
		// Instance is set in AnalyticsManager's Awake; before that, or without one, the event is
		// dropped and not counted.
		if (AnalyticsManager.Instance != null)
		{
			AnalyticsManager.Instance.Record(eventName, parameters);
		}
	}
}
