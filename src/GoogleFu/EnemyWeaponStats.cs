using System.Collections.Generic;

namespace GoogleFu
{
	/// <summary>
	/// Enemy weapon damage by "&lt;boss name&gt;_Laser_Level&lt;ai level&gt;".
	/// </summary>
	public sealed class EnemyWeaponStats
	{
		public static readonly EnemyWeaponStats Instance = new EnemyWeaponStats ();

		private Dictionary<string, EnemyWeaponStatsRow> rows = new Dictionary<string, EnemyWeaponStatsRow> ();

		private EnemyWeaponStats ()
		{
			for (int level = 0; level <= 3; ++level)
				rows["TowerBoss_Laser_Level" + level] = new EnemyWeaponStatsRow (10f + 5f * level);
		}

		/// <summary>
		/// The row of that name, or null.
		/// </summary>
		public EnemyWeaponStatsRow GetRow (string rowName)
		{
			EnemyWeaponStatsRow row;
			rows.TryGetValue (rowName, out row);
			return row;
		}
	}
}
