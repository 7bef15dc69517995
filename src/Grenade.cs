/*
 * Timed grenade that counts fuseTime down by the step delta on each physics step. Once the value
 * drops below zero, it spawns its explosion effect at its cached position and destroys itself.
 * With the default of 2 and a 0.02 step, that takes about 100 steps.
 */
using UnityEngine;

public class Grenade : ProjectileBase
{
	public ParticleSystem explosionEffect;
	public AudioClip explosionSound;

	Transform _transform;

	public float fuseTime = 2f;

	protected override void OnStart()
	{
		_transform = transform;
	}


	protected override void FixedUpdate()
	{
		Planet currentPlanet = null;
		if (SessionManager.Instance != null)
		{
			currentPlanet = SessionManager.Instance.CurrentPlanet;
		}
		if (currentPlanet)
		{
			float planetSize = currentPlanet.GetCurrentShield().radius;
			planetSize *= currentPlanet.transform.localScale.x;
		}

		fuseTime -= Time.deltaTime;
		if (fuseTime < 0)
		{
			if (explosionEffect)
			{
				Instantiate(explosionEffect, _transform.position, Quaternion.identity);
			}
			Destroy(gameObject);
		}
		
	}
}
