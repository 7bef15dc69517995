using System.Collections.Generic;

namespace GoogleFu
{
	/// <summary>
	/// Enemy weapon damage by "&lt;boss name&gt;_Laser_Level&lt;ai level&gt;".
	/// </summary>
	public sealed class EnemyWeaponStats
	{
		private static EnemyWeaponStats instance = new EnemyWeaponStats ();

		public static EnemyWeaponStats Instance
		{
			get { return instance; }
		}

		public List<EnemyWeaponStatsRow> Rows = new List<EnemyWeaponStatsRow> ();
		private List<string> rowNames = new List<string> ();

		private EnemyWeaponStats ()
		{
			for (int level = 0; level <= 3; ++level)
			{
				rowNames.Add ("TowerBoss_Laser_Level" + level);
				Rows.Add (new EnemyWeaponStatsRow (10f + 5f * level));
			}
		}

		/// <summary>
		/// The row of that name, or null.
		/// </summary>
		public EnemyWeaponStatsRow GetRow (string rowName)
		{
			int index = rowNames.IndexOf (rowName);
			return index < 0 ? null : Rows[index];
		}
	}
}
