using UnityEngine;

public class LaserProjectile : ProjectileBase
{
	/// <summary>
	/// An empty override, so the base FixedUpdate never runs for this type.
	/// </summary>
	protected override void FixedUpdate()
	{
	}
}
