using UnityEngine;

/// <summary>
/// A part's upgrade levels: the values of each level (for example "Health") and the level it is
/// at.
/// </summary>
public class UpgradeInfo : MonoBehaviour
{
	[System.Serializable]
	public class Upgrade
	{
		[System.Serializable]
		public class UpgradeValue
		{
			public string	valueName;
			public float	upgradeValue;
		}
		
		public UpgradeValue[]	values;
	}
	
	public int			currentLevel;
	// one entry per level, from level 0
	public Upgrade[]	upgrades;
	
	/// <summary>
	/// The upgrade of the current level, or null when there is none.
	/// </summary>
	public Upgrade GetCurrentUpgrade()
	{
		if ( upgrades == null || currentLevel < 0 || currentLevel >= upgrades.Length )
		{
			return null;
		}
		return upgrades[currentLevel];
	}
}
