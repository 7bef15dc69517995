/*
 * Trigger that passes each entering projectile's default damage to ownerShip's collision check,
 * spawns the projectile's hit particle if it has one, and removes the projectile.
 */
using UnityEngine;

public class WeakPoint : MonoBehaviour 
{
	public Ship ownerShip;

	void OnTriggerEnter(Collider other)
	{
		ProjectileBase proj = other.gameObject.GetComponent<ProjectileBase>();

		if (proj != null)
		{
			ownerShip.CheckCollision(other.gameObject, proj.defaultDamage, false);

			if ( proj.onHitParticle ){
				GameObject.Instantiate( proj.onHitParticle, proj.transform.position, Quaternion.identity );
			}

			proj.Remove();
		}
	}	
}
