using UnityEngine;

/// <summary>
/// A continuous beam: while it is on, it hits its target with damagePerBullet per second and the
/// line renderer runs from the barrel to the target.
/// </summary>
public class BeamerWeapon : WeaponBase
{
	public LineRenderer beamRenderer;

	private DestroyableObject beamTarget;
	private bool isBeaming = false;

	public void SetTarget (DestroyableObject target)
	{
		beamTarget = target;
	}

	public void Shoot (bool on)
	{
		isBeaming = on;
		if (beamRenderer)
			beamRenderer.enabled = on;
	}

	protected override void FixedUpdate ()
	{
		base.FixedUpdate();
		if (!isBeaming || beamTarget == null || !beamTarget.gameObject.activeSelf)
			return;

		if (beamRenderer && barrelTransfrom)
		{
			beamRenderer.SetPosition(0, barrelTransfrom.position);
			beamRenderer.SetPosition(1, beamTarget.CachedTransform.position);
		}
		beamTarget.CheckCollision(gameObject, damagePerBullet * Time.deltaTime, beamTarget.GetStats().isImmortal);
	}
}
