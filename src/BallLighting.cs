/*
 * Ball lightning that, on every physics step, draws up to five pooled tesla bolts from itself to
 * the objects its target collector has gathered, and damages each of those objects through its
 * CheckCollision. OnStart creates or reuses the bolt pool. Each bolt is parented to the ball,
 * placed at its origin and hidden, with a sixtieth of the ball's damage. OnEnable empties the
 * collector. FixedUpdate then pairs collector entry i with bolt i, showing, aiming and firing the
 * bolt, or hiding it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

// Ball lightning projectile

public class BallLighting : ProjectileBase
{
	public float currentRange;

	public TeslaProjectile teslaProjectileTemplate;

	bool isShooting;

	float rangeLerp;

	Sound shootSoundInstance;
	List<Transform> enemiesInRange = new List<Transform>();
	List<DestroyableObject> enemiesInRangeAIs = new List<DestroyableObject>();
	List<int> removeList = new List<int>();

	List<TeslaProjectile> teslaProjectiles = new List<TeslaProjectile>();
	int maxTeslaBolts = 5;
	List<int> activeBolts = new List<int>();

	protected override void OnStart()
	{
		activeBolts.Clear();
		// The pool fills lazily. A later OnStart instantiates only the missing slots and resets
		// the existing bolts to hidden at the ball's origin.
		for (int i = 0; i < maxTeslaBolts; i++)
		{
			TeslaProjectile teslaProjectile = null;
			if (teslaProjectiles.Count <= i)
			{
				teslaProjectile = Object.Instantiate(teslaProjectileTemplate) as TeslaProjectile;
				teslaProjectiles.Add(teslaProjectile);
			}
			else
			{
				teslaProjectile = teslaProjectiles[i];
			}
			teslaProjectile.gameObject.SetActive(false);
			teslaProjectile.transform.parent = transform;
			teslaProjectile.transform.localPosition = Vector3.zero;
			// For example, a ball defaultDamage of 120 gives each bolt a defaultDamage of 2.
			teslaProjectile.defaultDamage = defaultDamage / 60f;
		}
	}
	public override void OnEnable()
	{
		base.OnEnable();
		targetCollector.collectedList.Clear();

	}
	protected override void FixedUpdate()
	{
		base.FixedUpdate();
		if (SessionManager.Instance == null || SessionManager.Instance.CurrentPlanet == null)
		{
			return;
		}
		// Eases toward 0.15 by a fraction of three times the step delta (Mathf.Lerp clamps it to
		// 1). At a 0.02 delta, a value of 1 moves 6% of the gap, to 0.949.
		speedFactorIncrease = Mathf.Lerp(speedFactorIncrease, 0.15f, Time.deltaTime * 3);
		// Once a bolt has been shown, every step also hides the bolts beyond the collected targets.
		if (targetCollector.collectedList.Count > 0 || activeBolts.Count > 0)
		{
			for (int i = 0; i < maxTeslaBolts; i++)
			{
				// Bolt i follows collector entry i. Targets past the fifth get no bolt, and bolts
				// past the collector count are hidden.
				if (i >= targetCollector.collectedList.Count)
				{
					teslaProjectiles[i].gameObject.SetActive(false);
					continue;
				}
				if (targetCollector.collectedList[i] != null)
				{
					if (!teslaProjectiles[i].gameObject.activeSelf)
					{
						teslaProjectiles[i].gameObject.SetActive(true);
					}

					teslaProjectiles[i].SetEndPosition(targetCollector.collectedList[i].CachedTransform.position);

					// activeBolts is cleared only in OnStart. After the first bolt is shown it
					// stays non-empty, which keeps this loop running even when the collector is
					// empty.
					if (!activeBolts.Contains(i))
					{
						activeBolts.Add(i);
					}
					// Damage repeats on every physics step while the target stays collected. The
					// bolt is passed as the hitting object, along with the target's own immortal
					// flag.
					targetCollector.collectedList[i].CheckCollision(teslaProjectiles[i].gameObject,defaultDamage,targetCollector.collectedList[i].GetStats().isImmortal);
					
				}
				else
				{
					// A null entry hides only its own bolt, so later targets keep their indices
					// and their bolts.
					teslaProjectiles[i].gameObject.SetActive(false);
				}
			}
		}

	}

}
