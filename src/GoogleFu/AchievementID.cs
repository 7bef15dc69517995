/*
 * Builds the achievement rows once, when the static Instance is first used, and hands them out by
 * enum position. The private constructor calls Add once per achievement, Add turns each short name
 * into two store ids and appends the row, and GetRow reads Rows at the enum's integer value. The
 * order of the Add calls is therefore the only link between a rowIds member and its row.
 */
using System.Collections.Generic;

namespace GoogleFu
{
	/// <summary>
	/// The achievement sheet: one row per achievement with its store ids and the count that
	/// unlocks it. Rows are in rowIds order.
	/// </summary>
	public sealed class AchievementID
	{
		public enum rowIds
		{
			SteadyHand, Keeneye, MasterBrewer, Bulletswarm, Stinger, Leaditrain, Spreaditover, Swipeitoff,
			RestinPieces, Poking, Spearhead, Iseetroughyou, JustBrooming, CouldUseaVacuum, QuiteMessy,
			KaBoom, SpaceDust, WhatEnemy, PGSupporter, SecondBoss, ThirdBoss
		}

		public static readonly AchievementID Instance = new AchievementID ();

		public List<AchievementIDRow> Rows = new List<AchievementIDRow> ();

		private AchievementID ()
		{
			Add ("Steadyhand", "Kill 50 enemies with the Brewster", "50");
			Add ("Keeneye", "Kill 250 enemies with the Brewster", "250");
			Add ("Masterbrewer", "Kill 1000 enemies with the Brewster", "1000");
			Add ("Bulletswarm", "Kill 50 enemies with the Repeater", "50");
			Add ("Stinger", "Kill 250 enemies with the Repeater", "250");
			Add ("Leaditrain", "Kill 1000 enemies with the Repeater", "1000");
			Add ("Spreaditover", "Kill 50 enemies with the Scattergun", "50");
			Add ("Swipeitoff", "Kill 250 enemies with the Scattergun", "250");
			Add ("Restinpieces", "Kill 1000 enemies with the Scattergun", "1000");
			Add ("Poking", "Kill 50 enemies with the Railgun", "50");
			Add ("Spearhead", "Kill 250 enemies with the Railgun", "250");
			Add ("Iseetroughyou", "Kill 1000 enemies with the Railgun", "1000");
			Add ("Justbrooming", "Destroy 100 pieces of debris", "100");
			Add ("Couldusevacuum", "Destroy 500 pieces of debris", "500");
			Add ("Quitemessy", "Destroy 2000 pieces of debris", "2000");
			Add ("Kaboom", "Kill 50 enemies with missiles", "50");
			Add ("Spacedust", "Kill 250 enemies with missiles", "250");
			Add ("Whatenemy", "Kill 1000 enemies with missiles", "1000");
			Add ("Supporter", "Buy anything in the store", "1");
			Add ("Secondboss", "Defeat the second boss", "1");
			Add ("Thirdboss", "Defeat the third boss", "1");
		}

		private void Add (string name, string desc, string maxValue)
		{
			// For "Kaboom" the ids are "PG.Achievement.Kaboom" and "achievement_kaboom", and the
			// unlock count stays the text given, such as "50".
			Rows.Add (new AchievementIDRow ("PG.Achievement." + name, "achievement_" + name.ToLower (), desc, maxValue));
		}

		public AchievementIDRow GetRow (rowIds id)
		{
			// Rows are matched by position, not by name: rowIds.KaBoom is 15, which is the
			// sixteenth Add, "Kaboom". A value outside the 21 rows throws.
			return Rows[(int)id];
		}
	}
}
