/*
 * A boss AI that moves toward the planet's shield generator, or toward the colony when there is no
 * generator. Once it is within 2 units along the shield sphere, it fires its beamer main weapon.
 * OnMove fires one of two bottom weapon pairs, slots 0–1 or 2–3, picked by currentWeaponPair.
 * While stopShooting is set, it fires the four EnemyLaser weapons instead. Private helpers switch
 * pairs after a 2 second gap, pause the bottom weapons in favour of the lasers, flip the rotation
 * direction and stun nearby ships. On death, the tower leaves the MOVE state, reports an
 * achievement, and waits for the death clip plus 3 seconds before the base death runs.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class TowerBossAI : AI 
{
	public ProjectileBase[] laserProjectile;

	public Animator animator;

	public float changeWeaponPairTimer = 0.0f;
	public float timeToChangeWeaponPair = 5.0f;
	public bool isChangingWeaponPair;
    public GameObject[] weaponPairs;
    public ParticleSystem pushEffect;

	private int currentWeaponPair =  0;
	private bool stopShooting = false;
	private Sound loadingSound = null;
	private List<WeaponBase> laserWeapons = new List<WeaponBase>();
	private BeamerWeapon mainWeapon;

	override protected void OnStart()
	{
		base.OnStart();

        // The stats row key is name + "_Laser_Level" + aiLevel; when the row is found, its damage
        // goes to every laser projectile.
        GoogleFu.EnemyWeaponStatsRow weaponStat = GoogleFu.EnemyWeaponStats.Instance.GetRow(name + "_Laser_Level" + aiLevel);
        foreach (ProjectileBase p in laserProjectile)
        {
            if (weaponStat != null)
            {
                p.defaultDamage = weaponStat._DMG;
            }
        }

		mainWeapon = (BeamerWeapon)GetWeaponOfType( typeof(BeamerWeapon) );

		foreach (WeaponBase w in weapons)
		{
			// This is an exact type match, so subclasses of EnemyLaser are not collected.
			if (w.GetType() == typeof(EnemyLaser))
			{
				laserWeapons.Add( w );
			}
		}
	}

    override protected void OnApproach()
    {
        base.OnApproach();

        if (SoundManager.singleton.IsMusicPlaying("BossFight") == false){
            SoundManager.singleton.PlayFromPlayList("BossFight");
        }
    }


	override protected void OnMove()
	{
		currentSpeed = Mathf.Lerp(currentSpeed, m_stats.speed, Time.deltaTime * 2.0f);

		Planet planet = SessionManager.Instance.CurrentPlanet;
		SphereCollider shield = planet.GetCurrentShield();

		//Weapons Shooting

		if (stopShooting == false)
		{
			// A currentWeaponPair of -1, set during ChangeWeaponPair's pause, fires neither pair.
			if (currentWeaponPair == 0)
			{
				weapons[0].Shoot();
				weapons[1].Shoot();
			}else if(currentWeaponPair == 1)
			{
				weapons[2].Shoot();
				weapons[3].Shoot();
			}

		}else{

			// This needs at least four EnemyLaser weapons collected in OnStart.
			laserWeapons[0].Shoot();
			laserWeapons[1].Shoot();
			
			laserWeapons[2].Shoot();
			laserWeapons[3].Shoot();
		}

		//Look at position

		Quaternion lookRotation = Quaternion.FromToRotation( _cachedHullGraphicsTransform.forward, _cachedHullGraphicsTransform.right) * _cachedHullGraphicsTransform.rotation;
		lookRotation = Quaternion.Slerp(_cachedHullGraphicsTransform.rotation, lookRotation, Time.deltaTime * 2.0f);
		
		//Set MoveDir
		Transform target = null;

		// The shield generator comes first; the colony is targeted only when no generator exists.
		if (planet.shieldGenerator != null){
			target = planet.shieldGenerator.CachedTransform;
			mainWeapon.SetTarget( planet.shieldGenerator );

		}else if (planet.colony != null){
			target = planet.colony.CachedTransform;
			mainWeapon.SetTarget( planet.colony );
		}
		
		if (target != null)
		{
            Vector3 dir = target.position - transform.position;
            dir.Normalize();
            // The move direction is the right component and the negated forward component of the
            // direction to the target.
            SetMoveDir(new Vector3(Vector3.Dot(dir, CachedTransform.right), -Vector3.Dot(dir, CachedTransform.forward), 0));

			Vector3 currentPosition = planet.GetDirectionFromCenter(CachedTransform.position);
			Vector3 targetPosition = planet.GetDirectionFromCenter(target.position);
			
			float dist = MathTools.DistanceOnSphere(currentPosition, targetPosition, shield.radius * planet._cachedTransform.localScale.x);

			// Within 2 units of distance on the shield surface, the tower halts and fires the main
			// weapon; farther away, the beam is off.
			if (dist < 2.0f)
			{
				currentSpeed = 0.0f;
				mainWeapon.Shoot(true);
			}else{
				mainWeapon.Shoot(false);
			}

		}else{

			// With nothing to attack, the tower keeps moving with move direction y = -1.
			SetMoveDir(new Vector3(0, -1, 0));
		}

	}

	override protected void OnDie()
	{
        // Drops the MOVE state and turns the beam off before the death clip plays.
        RemoveStates(STATE.MOVE);

        animator.SetTrigger("onDie");

        mainWeapon.Shoot(false);   

        //Report achievment
        if (GameCenter.Instance.IsUserAuthenticated())
        {
            GoogleFu.AchievementIDRow row = GoogleFu.AchievementID.Instance.GetRow(GoogleFu.AchievementID.rowIds.SecondBoss);
            GameCenter.Instance.ReportAchievementProgress(GameCenter.Achievement(GoogleFu.AchievementID.rowIds.SecondBoss), 100.0f);
        }

        StartCoroutine(WaitForAnimationEnd());
    }

	private void ChangeRotationDirection()
	{

		// Each call flips the animator flag, reversing the rotation.
		animator.SetBool("isRotating_CCW", !animator.GetBool("isRotating_CCW"));

	}

	private void ShootMainweapon()
	{
		
	}

	private void ShootSpecial()
	{
		// The charging sound started in StopShooting is cut when the blast fires.
		if(loadingSound)
		{
			loadingSound.Stop();
		}

		SoundManager.singleton.Play("Enemy_Emp", CachedTransform.position);

        pushEffect.Play();

		StartCoroutine( ShootPush() );
	}

    private IEnumerator ShootPush()
    {
        if (closestTargetsCollector == null)
        {
            yield break;
        }

        // Stuns one collected, active ship per frame by disabling its Ship component and adding
        // AIStunned, then empties the list.
        foreach (DestroyableObject obj in closestTargetsCollector.collectedList)
        {
            Ship ship = obj.GetComponent<Ship>();
            if (ship != null && ship.gameObject.activeSelf){
                ship.enabled = false;
                obj.gameObject.AddComponent<AIStunned>();
            }

            yield return null;
        }

        closestTargetsCollector.collectedList.Clear();
    }

	private void ChangeBottomWeapons()
	{
		StartCoroutine( ChangeWeaponPair() );
	}


	private IEnumerator WaitForAnimationEnd()
	{	
		// The animator takes the death trigger at its next update, so the clip is read from then.
		yield return null;

		// Waits until the base layer clip has played through once, then 3 more seconds.
		while (animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f) 
		{
			yield return new WaitForEndOfFrame();
		}

		yield return new WaitForSeconds(3.0f);

		base.OnDie();
	}

	private void StopShooting()
	{
		stopShooting = true;

		// The loading sound is created once and replayed on later calls.
		if (loadingSound == null)
		{
			loadingSound = SoundManager.singleton.Play("Tower_Loading", CachedTransform);

		}else{

			loadingSound.Play();
		}
	}

	private void StartShooting()
	{
		stopShooting = false;
	
		// Each laser drops its target as the bottom pairs take over again.
		foreach (EnemyLaser l in laserWeapons)
		{

			l.StopShooting();
	
		}
	}

	private IEnumerator ChangeWeaponPair()
	{
		int lastPair = currentWeaponPair;
		// A value of -1 silences both pairs for the 2 second switch.
		currentWeaponPair = -1;
		yield return new WaitForSeconds(2.0f);

		lastPair++;

		// Pairs cycle 0 → 1 → 0: for example, lastPair 1 becomes 2, which wraps to 0.
		if (lastPair > 1)
		{
			lastPair = 0;

		}

		currentWeaponPair = lastPair;
		changeWeaponPairTimer = 0.0f;

	}
}
