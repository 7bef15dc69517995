/*
 * Init reads the current upgrade from an UpgradeInfo on the same object and copies its value named
 * "Health" into shieldValue; without either, shieldValue keeps its old value.
 */
using UnityEngine;

public class Armor : MonoBehaviour {

	public float shieldValue;
	private UpgradeInfo upgradeInfo;

	public void Init () {

		if(upgradeInfo == null){
			upgradeInfo = GetComponent<UpgradeInfo>();
		}

		if(upgradeInfo){
			UpgradeInfo.Upgrade upgrade = upgradeInfo.GetCurrentUpgrade();
			if(upgrade != null){
				foreach(UpgradeInfo.Upgrade.UpgradeValue value in upgrade.values){
					if(value.valueName.CompareTo("Health") == 0){
						shieldValue = value.upgradeValue;
					}
				}
			}
		}
	}

}
