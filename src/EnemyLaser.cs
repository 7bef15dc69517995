/*
 * A beam weapon that draws a LineRenderer from the barrel to its current target. Each time Shoot
 * runs, it deals damagePerBullet × deltaTime to that target. Targets come from the
 * TriggerCollector: an entering target sets m_Target and starts shooting, and a leaving one clears
 * the target and stops. FixedUpdate hides the beam while not shooting, and calls Shoot itself when
 * shooting is on but shootAutomatic is off. The weapon's own trigger removes projectiles whose
 * CollisionInfo points at a ProjectileBase.
 */
using UnityEngine;

public class EnemyLaser : WeaponBase 
{	
	public LaserProjectile laserEffect;
	public GameObject laserHitEffect;
	public TriggerCollector triggerCollector;

	private LineRenderer laserRenderer;
    private float damagePerSecond;

    private GameObject currentTarget;
    private DestroyableObject currentShipTarget;

	private bool isShooting = false;

	private GameObject hitEffectInstance = null;
	
	override protected void OnStart() 
	{
		base.OnStart();

        // The per-bullet damage is used as a per-second rate, because it is scaled by frame time
        // when applied.
        laserEffect.defaultDamage = damagePerBullet;

		laserRenderer = laserEffect.GetComponent<LineRenderer>();

		if (triggerCollector)
		{
			triggerCollector.TargetAddEvent += OnTargetEnter;
			triggerCollector.TargetRemoveEvent += OnTargetRemove;
		}

		if (laserHitEffect)
		{
			// One hit effect instance is reused and moved to the target on each shot.
			hitEffectInstance = GameObject.Instantiate(laserHitEffect) as GameObject;
			hitEffectInstance.gameObject.SetActive(false);
		}

		m_Target = null;
	}
	
	override public void Shoot()
	{	
		if (shootAutomatic)
		{
			isShooting = true;
		}

		if (laserRenderer){
            laserRenderer.enabled = true;
        }

        if (laserRenderer != null && laserRenderer.enabled){
            
            laserRenderer.SetPosition(0,barrelTransfrom.position);
            
            if (m_Target != null){
                
                laserRenderer.SetPosition(1,m_Target.transform.position);

				if (hitEffectInstance)
				{	
					// An inactive effect is shown at the target.
					if (hitEffectInstance.gameObject.activeSelf == false)
					{
						hitEffectInstance.gameObject.SetActive(true);
					}

					hitEffectInstance.transform.position = m_Target.transform.position;
				}



                // The DestroyableObject lookup is cached and is redone only when the target
                // GameObject changes.
                if (currentTarget != m_Target){

                    currentTarget = m_Target;

                    if (currentTarget != null)
                    {
                        DestroyableObject t = currentTarget.GetComponent<DestroyableObject>();
                        if (t != null)
                        {
                            currentShipTarget = t;
                        }
                    }else{
                        currentShipTarget = null;
                    }
                }

                // A missing or dead target ends the beam: all target fields are cleared and
                // StopShooting resets the state.
                if (currentShipTarget != null && currentShipTarget.GetStats().health > 0)
                {
                    // For example, a defaultDamage of 30 at 0.02 s per call deals 0.6 damage per
                    // call.
                    currentShipTarget.CheckCollision(laserEffect.gameObject, laserEffect.defaultDamage * Time.deltaTime, currentShipTarget.GetStats().isImmortal);
                }
                else{
                    currentShipTarget = null;
                    m_Target = null;
					m_TargetStats = null;

                    StopShooting();
                }

            }
            else{

                // With no target, the beam is drawn 5 units straight out of the barrel.
                laserRenderer.SetPosition(1, barrelTransfrom.position + barrelTransfrom.forward * 5.0f);
            }
		}
	}
	
	override protected void FixedUpdate () 
	{	
		base.FixedUpdate();

		// Automatic lasers are fired through outside Shoot calls; non-automatic ones are fired
		// here while isShooting is true.
		if (isShooting == false && laserRenderer){
			
			laserRenderer.enabled = false; 
		}else if (isShooting == true && shootAutomatic == false){
			
			Shoot();
		}
	}


	void OnTriggerEnter(Collider other)
	{
		CollisionInfo collisionInfo = other.gameObject.GetComponent<CollisionInfo>();

		if (collisionInfo){
			
			ProjectileBase projectile = collisionInfo.targetObject.GetComponent<ProjectileBase>();
			
			if (projectile){
				projectile.Remove();
			}			
		}
	}
	
	override public void StopShooting()
	{
		isShooting = false;

		m_Target = null;
        currentTarget = null;
        currentShipTarget = null;
	}


	void OnTargetEnter(DestroyableObject target)
    {
        // Each entering target replaces the current one, so the newest target is the one tracked.
        m_Target = target.gameObject;
		m_TargetStats = target.GetStats();

        isShooting = true;
    }

    void OnTargetRemove(DestroyableObject target)
    {
        m_Target = null;
		m_TargetStats = null;
        
        StopShooting();
    }
}
