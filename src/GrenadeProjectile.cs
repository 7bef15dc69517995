/*
 * Lobbed projectile whose distance from the planet center follows a ballistic curve added to its
 * launch radius. On each physics step it steers toward a point at that radius ahead of it. When
 * the curve falls to the planet's shield radius, it plays a pooled hit effect and sound and hides
 * its model. It then starts a coroutine that damages the collected targets one per frame before
 * removing itself. OnEnable must run first, because it records the launch time and the starting
 * radius that FixedUpdate builds on.
 */
using System.Collections;
using UnityEngine;

public class GrenadeProjectile : ProjectileBase
{

	public float speed = 5;
	protected float launchTime;
	protected float highest;
	protected float startingHeight;

	Vector3 vDirForward;

	Vector3 vNextPosition;

	Vector3 vDirToCenter;

	float distanceToCenter;

	Vector3 vForwardPosition;

	protected override void OnStart()
	{
		SingletonMonoBehaviour<SoundManager>.singleton.PoolSound(onHitSoundID);
	}

	public override void OnEnable()
	{
		base.OnEnable();
		projectileHolder.SetActive(true);
		if (SessionManager.Instance != null)
		{
			Planet planet = SessionManager.Instance.CurrentPlanet;
			if (SessionManager.Instance.CurrentPlanet != null)
			{
				Vector3 planetCenter = planet.GetCenter();
				// The radius at launch; every later height is added to it to get the curve's
				// radius.
				startingHeight = Vector3.Distance(transform.position, planetCenter);
			}
		}
		launchTime = Time.time;
	}

	protected override void FixedUpdate()
	{
		if (!projectileHolder.activeSelf || !CachedGameObject.activeSelf)
		{
			return;
		}
		float elapsed = (Time.time - launchTime);
		// The height is v·t − ½·9.81·t². At speed 5 it peaks at about 1.27 when t is about 0.51,
		// and it is back to 0 at about 1.02. After that it turns negative, and the radius drops
		// below the launch radius.
		float height = (speed * elapsed + 0.5f * -9.81f * elapsed * elapsed);

		if (height > highest)
		{
			highest = height;
		}

		vDirForward = _cachedTransform.forward * 2.0f;

		vNextPosition = _cachedTransform.position + vDirForward;
		currentPlanet = SessionManager.Instance.CurrentPlanet;
		vDirToCenter = currentPlanet.GetDirectionFromCenter(_cachedTransform.position);

		distanceToCenter = startingHeight + height;
		vForwardPosition = _cachedTransform.position + vDirForward;
		vDirToCenter = currentPlanet.GetDirectionFromCenter(vNextPosition);
		// The target point is the direction toward two units ahead, scaled to the curve's current
		// radius.
		vNextPosition = vDirToCenter * distanceToCenter;


		Quaternion rot = Quaternion.FromToRotation(_cachedTransform.forward, (vNextPosition - _cachedTransform.position).normalized) * _cachedTransform.rotation;
		// Rotation turns toward that point by a fraction of 5×delta per step, so the path bends
		// gradually.
		_cachedTransform.rotation = Quaternion.Slerp(_cachedTransform.rotation, rot, Time.deltaTime * 5.0f);

		// Position advances toward two units along forward by the same fraction. At a 0.02 delta
		// that is 10%, or 0.2 units per step, so height changes come only through steering.
		vNewPosition = MathS.Vector3Lerp(_cachedTransform.position, vForwardPosition, Time.deltaTime * 5f);

		_cachedTransform.position = vNewPosition;

		//hit detection


		if (projectileHolder.activeSelf)
		{

			// Impact is decided from the curve's radius, not the actual position. For example,
			// launched at radius 12 over a shield of radius 10 (scale 1), it hits once the height
			// falls to −2.
			if (distanceToCenter <= (currentPlanet.GetCurrentShield().radius * currentPlanet._cachedTransform.localScale.x))
			{

				ParticlePlayer ps = ParticlePool.Instance.GetParticle(onHitParticle.name);
				if (ps != null)
				{
					// Deactivating and reactivating the pooled particle makes its enable logic run
					// again at the new pose.
					ps.CachedGameObject.SetActive(false);
					ps.CachedTransform.position = _cachedTransform.position;
					ps.CachedTransform.rotation = _cachedTransform.rotation;
					ps.CachedGameObject.SetActive(true);
				}
				// Hiding projectileHolder trips the early return in FixedUpdate, which stops
				// movement and prevents a second impact while the coroutine runs.
				projectileHolder.SetActive(false);
				SingletonMonoBehaviour<SoundManager>.singleton.PlayPool(onHitSoundID, _cachedTransform.position);

				StartCoroutine(DoRangeDamage(null));

			}
		}
	}
	protected IEnumerator DoRangeDamage(CollisionInfo info)
	{
		targetCollector.enabled = false;
		while (targetCollector.collectedList.Count > 0)
		{
			// Null entries are dropped without waiting. Each live target costs one frame.
			if (targetCollector.collectedList[0] == null)
			{
				targetCollector.collectedList.RemoveAt(0);
			}
			else
			{
				int count = targetCollector.collectedList.Count;
				targetCollector.collectedList[0].CheckCollision(CachedGameObject, defaultDamage, targetCollector.collectedList[0].GetStats().isImmortal);
				// A destroyed object has already left the collector; only a survivor is taken off here.
				if (targetCollector.collectedList.Count == count)
					targetCollector.collectedList.RemoveAt(0);
				yield return null;
			}
		}
		Remove();
		targetCollector.enabled = true;
		targetCollector.collectedList.Clear();
	}
}
