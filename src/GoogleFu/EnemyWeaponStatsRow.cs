/*
 * Holds a single damage figure per enemy weapon row, set at construction.
 */
namespace GoogleFu
{
	[System.Serializable]
	public class EnemyWeaponStatsRow
	{
		public float _DMG;

		public EnemyWeaponStatsRow (float __DMG)
		{
			_DMG = __DMG;
		}
	}
}
