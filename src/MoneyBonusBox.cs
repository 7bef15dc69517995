/*
 * On pickup, adds a random bucks amount to the session, then hands the box back to BonusBoxManager
 * through PushMoneyPack.
 */
using UnityEngine;

public class MoneyBonusBox : BonusBox
{
	public enum Size{
		TINY,
		SMALL,
		MEDIUM,
		HIGH,
	}

	public Size size;

	private int bucks = 0;

	public int minValue;
	public int maxValue;


	override public void OnBonus()
	{
        // Integer Random.Range excludes maxValue.
        bucks = Random.Range(minValue, maxValue);

		SessionManager.Instance.AddBucks( (ulong)bucks );

		base.OnBonus();

		OnDeactivate();

    }

	override protected void OnDeactivate()
	{
		BonusBoxManager.Instance.PushMoneyPack( this );
	}
}
