/*
 * Bonus box whose pickup adds nothing beyond the base BonusBox handling.
 */
using UnityEngine;

public class AmmoBonusBox : BonusBox
{
	override public void OnBonus()
	{
		base.OnBonus();
	}
}
