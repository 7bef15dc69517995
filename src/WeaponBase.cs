using UnityEngine;

/// <summary>
/// A gun. Shoot fires one projectile from the barrel when the cooldown allows; an automatic weapon
/// fires by itself while its owner can shoot. The shot travels around the planet at the barrel's
/// distance from the planet centre.
/// </summary>
public class WeaponBase : MonoBehaviour
{
	public enum TYPE
	{
		NONE,
		BREWSTER,
		REPEATER,
		SCATTERGUN,
		RAILGUN
	}

	public TYPE weaponType = TYPE.NONE;
	public ProjectileBase projectile;
	public Transform barrelTransfrom;
	public float coolDown = 0.5f;
	public float projectileSpeedFactor = 1f;
	public bool shootAutomatic = false;
	public float damagePerBullet = 4f;

	protected GameObject m_Target;
	protected Stats m_TargetStats;

	private DestroyableObject owner;
	private float lastShotTime = float.MinValue;

	public float GetCoolDown { get { return coolDown; } }

	void Start ()
	{
		OnStart();
	}

	protected virtual void OnStart ()
	{
		for (Transform t = transform; t != null && owner == null; t = t.parent)
		{
			owner = t.GetComponent<DestroyableObject>();
		}
	}

	public virtual void Shoot ()
	{
		if (projectile == null || barrelTransfrom == null || Time.time - lastShotTime < coolDown)
			return;
		lastShotTime = Time.time;

		ProjectileBase shot = Instantiate(projectile, barrelTransfrom.position, barrelTransfrom.rotation) as ProjectileBase;
		if (SessionManager.Instance != null && SessionManager.Instance.CurrentPlanet != null)
			shot.SetDistance(Vector3.Distance(barrelTransfrom.position, SessionManager.Instance.CurrentPlanet.GetCenter()));
		shot.SetOwner(owner != null ? owner.gameObject : gameObject);
		shot.SetOwnerWeaponType(weaponType);
		shot.SetSpeedFactor(projectileSpeedFactor);
		shot.ShootingDir(barrelTransfrom.forward);
		if (m_Target != null)
			shot.SetTarget(m_Target.transform);
		shot.Init();
	}

	public virtual void StopShooting ()
	{
	}

	protected virtual void FixedUpdate ()
	{
		if (shootAutomatic && (owner == null || owner.CanShoot()))
			Shoot();
	}
}
