/*
 * Static helpers that report gear, session and purchase figures as GA.API events. SendPlayerGear
 * sends a name event and a level event for the ship's hull, main weapon, armor and up to three
 * buildable weapons; SendSessionInfo sends multiplier, score, time and bucks keyed by the loaded
 * level. A null variable gives colon-separated keys; otherwise it is a prefix and names go in
 * parentheses.
 */
using UnityEngine;

public class StatisticsEvents : MonoBehaviour {

	public static void SendPlayerGear(string variable){

		PlayerShip ship = SessionManager.Instance.PlayerShip;

		Hull hull		= ship.shipHull;
		WeaponBase w	= ship.mainWeapon;
		Armor a			= ship.armor;
		
		// Keeps at most three non-null buildables in order, so trailing slots may stay null and
		// are skipped when sending.
		BuildableWeapon[] b = new BuildableWeapon[3];
		int i = 0;

		foreach(GameObject obj in ship.buildables){
			if(obj == null || i >= b.Length)
				continue;
			
			b[i] = obj.GetComponent<BuildableWeapon>(); 
			i++;
		}

		
		if(variable == null){	
			// Example: a hull named "H1" at level 2 sends "Gear:Hull:H1" and "Gear:Hull:H1:Level"
			// with value 2.
			GA.API.Design.NewEvent("Gear:Hull:" + hull.name);
			// Each item needs an UpgradeInfo, since its currentLevel is read directly.
			GA.API.Design.NewEvent("Gear:Hull:" + hull.name + ":Level", hull.GetComponent<UpgradeInfo>().currentLevel);
			
			GA.API.Design.NewEvent("Gear:Weapon:" + w.name);
			GA.API.Design.NewEvent("Gear:Weapon:" + w.name + ":Level", w.GetComponent<UpgradeInfo>().currentLevel);

			GA.API.Design.NewEvent("Gear:Shield:" + a.name);
			GA.API.Design.NewEvent("Gear:Shield:" + a.name + ":Level", a.GetComponent<UpgradeInfo>().currentLevel);

			foreach(BuildableWeapon bw in b){
				if(bw == null)
					continue;

				GA.API.Design.NewEvent("Gear:Defence:" + bw.name);
				GA.API.Design.NewEvent("Gear:Defence:" + bw.name + ":Level", bw.GetComponent<UpgradeInfo>().currentLevel);
			}

		}else{	

			// With variable "End", the same hull sends "EndGear:Hull(H1)"; the prefix is joined
			// with no separator.
			GA.API.Design.NewEvent(variable + "Gear:Hull(" + hull.name + ")");
			GA.API.Design.NewEvent(variable + "Gear:Hull(" + hull.name + "):Level", hull.GetComponent<UpgradeInfo>().currentLevel);
			
			GA.API.Design.NewEvent(variable + "Gear:Weapon(" + w.name + ")");
			GA.API.Design.NewEvent(variable + "Gear:Weapon(" + w.name + "):Level", w.GetComponent<UpgradeInfo>().currentLevel);

			GA.API.Design.NewEvent(variable + "Gear:Shield(" + a.name + ")");
			GA.API.Design.NewEvent(variable + "Gear:Shield(" + a.name + "):Level", a.GetComponent<UpgradeInfo>().currentLevel);

			foreach(BuildableWeapon bw in b){
				if(bw == null)
					continue;
				
				GA.API.Design.NewEvent(variable + "Gear:Defence(" + bw.name + ")");
				GA.API.Design.NewEvent(variable + "Gear:Defence(" + bw.name + "):Level", bw.GetComponent<UpgradeInfo>().currentLevel);
			}
		}
	}

	public static void SendSessionInfo(string variable){
		
		if(variable == null){	
			
			GA.API.Design.NewEvent("Session:" + Application.loadedLevelName + ":Multiplier", SessionManager.Instance.GetScoreMultiplier());
			GA.API.Design.NewEvent("Session:" + Application.loadedLevelName + ":Score", SessionManager.Instance.GetCurrentScore());
			GA.API.Design.NewEvent("Session:" + Application.loadedLevelName + ":Time", SessionManager.Instance.SessionTime);
			GA.API.Design.NewEvent("Session:" + Application.loadedLevelName + ":Bucks", SessionManager.Instance.GetCurrentBucks());
		}else{
			
			// The prefixed form first sends the bare variable as an event of its own.
			GA.API.Design.NewEvent(variable);
			GA.API.Design.NewEvent(variable + "Session:" + Application.loadedLevelName + ":Multiplier", SessionManager.Instance.GetScoreMultiplier());
			GA.API.Design.NewEvent(variable + "Session:" + Application.loadedLevelName + ":Score", SessionManager.Instance.GetCurrentScore());
			GA.API.Design.NewEvent(variable + "Session:" + Application.loadedLevelName + ":Time", SessionManager.Instance.SessionTime);
			GA.API.Design.NewEvent(variable + "Session:" + Application.loadedLevelName + ":Bucks", SessionManager.Instance.GetCurrentBucks());
		}
	}
	
	public static void SendBuyInfo(string product, string currency, int amount){
		// The product name follows "Bought:" and amount is sent as the event value.
		GA.API.Business.NewEvent("Bought:" + product, "EUR", amount);
	}

}
