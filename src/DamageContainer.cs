/*
 * Serializable record pairing a damage target string with a float amount.
 */
using System;

[Serializable]
public class DamageContainer
{
	public string damageTo;
	public float amount;

}
