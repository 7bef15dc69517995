/*
 * Each frame, sets a UISprite's fill to the target Stats' current health or shield over its
 * maximum, depending on showMode.
 */
using UnityEngine;

public class Healthbar : MonoBehaviour {
	public enum SHOW {
		SHIELD,
		HEALTH
	}
	public UISprite	healthbar;
	public Stats	targetStats;
	public SHOW showMode = SHOW.HEALTH;
	// Use this for initialization
	void Awake () 
	{
		// Unassigned references fall back to components on the same object; if either is still
		// missing, Update leaves the sprite untouched.
		if ( healthbar == null )
		{
			healthbar = GetComponent<UISprite>();
		}

		if ( targetStats == null )
		{
			targetStats = GetComponent<Stats>();
		}
	}
		
	// Update is called once per frame
	void Update () 
	{
		if ( healthbar != null )
		{
			if ( targetStats && showMode == SHOW.HEALTH)
			{
				healthbar.fillAmount = targetStats.health / targetStats.GetMaxHealth();
			}
			else if ( targetStats && showMode == SHOW.SHIELD)
			{
				healthbar.fillAmount = targetStats.shield / targetStats.GetMaxShieldValue();
			}
		}
	}
}
