/*
 * Debris is a destroyable piece that snaps onto the current planet's shield surface each time it
 * is enabled, drifts and spins there for five seconds, and flashes when hit. OnAwake sets up a
 * kinematic trigger body, rolls a bonus-box drop and seeds a persistent kill counter; OnEnable
 * then places the piece and starts DoUpdate. Hits come in through CheckCollision, and touching a
 * CollisionInfo collider in OnTriggerEnter damages that collider's owner. At zero health
 * CheckCollision spawns pooled effects and drops at its pose, scores, deactivates the object and
 * advances achievements.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Debris : DestroyableObject 
{
	#region Settings fields

	/// <summary>
	/// PlayerPrefs key for the lifetime count of destroyed debris, shared by every Debris instance.
	/// </summary>
	protected const string DEBRISKILLEDID = "DebrisKilled_ID";
	
	public GameObject debrisGraphics;
	
	[System.Serializable]
	public class CollactableSettings
	{
		public bool enable;
		public Collactable[] probabilityList;
		
		public BonusBox forcedBox;
	}
	
	[System.Serializable]
	public class Collactable
	{
		public BonusBox bonusBox;
		public float probability;
	}
	
	public CollactableSettings collactables;
	private BonusBox forcedCollactable;
	
	public GameObject objectToShowOnExplode;
	public float damage = 1.0f;
	public int frameFreg = 30;
	
	private Color nonHitColor;
	/// <summary>
	/// nonHitColor with alpha forced to 1; each flash starts at this color and fades back to
	/// nonHitColor.
	/// </summary>
	private Color hittedColor;
	
	private Transform graphicsTransform;
	private float currentSpeed = 15f;
	/// <summary>
	/// Drift direction per axis, x along the local right and y along the local forward; a trigger
	/// contact flips its sign.
	/// </summary>
	private Vector2 vMoveVector = Vector2.one;
	
	private Transform _transform;
	private bool isUpdating = false;

	#endregion

	#region Private fields

	private GameObject _cachedExplosionEffect;
	private GameObject objectToShow;
	private float flashTime = 0f;
	private bool flashEffectOn = false;
	
	private BonusBox randomCollactable;
	
	/// <summary>
	/// Taken from renderer.material, which gives this object its own material instance, so flashing
	/// recolors only this debris.
	/// </summary>
	private Material flashMaterial;

	#endregion

	#region Achievement item
	
	protected GoogleFu.AchievementIDRow justBroomingID;
	protected GoogleFu.AchievementIDRow useaVacuumID;
	protected GoogleFu.AchievementIDRow quiteMessyID;

	#endregion
	

	#region implemented abstract members of DestroyableObject
	protected override void OnAwake ()
	{
		flashMaterial = debrisGraphics.renderer.material;

		nonHitColor = debrisGraphics.renderer.material.GetColor("_Color");
		hittedColor = nonHitColor;
		hittedColor.a = 1f;
		
		_transform = transform;
		_transform.parent = transform.parent;
		
		// The body is kinematic, fully frozen and a trigger, so physics never moves it. DoUpdate
		// sets the transform directly, and contacts arrive through OnTriggerEnter.
		gameObject.rigidbody.useGravity = false;
		gameObject.rigidbody.isKinematic = true;
		gameObject.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
		gameObject.collider.isTrigger = true;
		
		int i = 0;
		int winner = 0;
		if(collactables.enable)
		{
			// The integer Range gives 0 to 99. The loop keeps the largest probability that is not
			// above the roll, and the first entry wins a tie. Example: probabilities 10, 40 and 70
			// with a roll of 55 pick the 40 entry. If no entry is at or below the roll, winner
			// stays 0 and the first entry is used.
			float roll = Random.Range(0, 100);
			float highestProbabilityFound = 0f;
			foreach(Collactable col in collactables.probabilityList)
			{
				if(col.probability <= roll && highestProbabilityFound < col.probability)
				{
					winner = i;
					highestProbabilityFound = col.probability;
				}
				
				++i;
			}
	
			randomCollactable = collactables.probabilityList[winner].bonusBox;
		}

		if(effects != null)
			SingletonMonoBehaviour<SoundManager>.singleton.PoolSound(effects.explosionSoundID);


		if(!PlayerPrefs.HasKey(DEBRISKILLEDID))
		{
			PlayerPrefs.SetInt(DEBRISKILLEDID, 0);
		}

		justBroomingID = GoogleFu.AchievementID.Instance.GetRow(GoogleFu.AchievementID.rowIds.JustBrooming);
		useaVacuumID = GoogleFu.AchievementID.Instance.GetRow(GoogleFu.AchievementID.rowIds.CouldUseaVacuum);
		quiteMessyID = GoogleFu.AchievementID.Instance.GetRow(GoogleFu.AchievementID.rowIds.QuiteMessy);
		
	}

	void OnEnable()
	{
		if(flashMaterial)
			flashMaterial.SetColor("_Color", nonHitColor);

		// Without a session or planet the debris is only recolored and DoUpdate is not started.
		if(SessionManager.Instance==null||SessionManager.Instance.CurrentPlanet==null)
			return;

		Vector3 directionFromPlanetCenter = SessionManager.Instance.CurrentPlanet.GetDirectionFromCenter(_transform.position);
		
		graphicsTransform = debrisGraphics.transform;
		
		// Turns the up axis to point away from the planet center and keeps the current heading
		// around that axis.
		_transform.rotation = Quaternion.FromToRotation(_transform.up, directionFromPlanetCenter) * _transform.rotation;
		
		// The position is the direction from center times the shield radius times the planet's x
		// scale, the same formula DoUpdate applies every frame.
		_transform.position = SessionManager.Instance.CurrentPlanet.GetDirectionFromCenter(_transform.position)
			* SessionManager.Instance.CurrentPlanet.GetCurrentShield().radius*SessionManager.Instance.CurrentPlanet.transform.localScale.x;
		
		currentSpeed = 15f;
		flashEffectOn = false;
		
		// The integer Random.Range excludes its upper bound, so each axis becomes -1, 0 or 1.
		vMoveVector.x = Random.Range(-1, 2);
		vMoveVector.y = Random.Range(-1, 2);
		
		m_stats.Reset();
		
		StartCoroutine(DoUpdate(5f));
	}

	void OnDestroy()
	{
        // Credits the stats score to the session when the object is destroyed. This is separate
        // from the AddHitScore call made on death.
        if (SessionManager.Instance != null)
            SessionManager.Instance.AddScore((ulong)m_stats.score);

        StopAllCoroutines();
	}
	
	/// <summary>
	/// The loop runs once per frame until length seconds of deltaTime have passed. Each pass puts
	/// the debris back on the shield surface and moves it toward a point offset along its drift
	/// axes by the factor deltaTime × currentSpeed. That factor is 0.25 at 60 fps and a speed of
	/// 15. It then re-aligns the up axis and spins the graphics.
	/// </summary>
	IEnumerator DoUpdate(float length)
	{
		isUpdating = true;
		float time = 0f;
		while(time < length)
		{
			Planet currentPlanet = SessionManager.Instance.CurrentPlanet;

			if(debrisGraphics && graphicsTransform)
			{
				Vector3 vCurrentPosition = SessionManager.Instance.CurrentPlanet.GetDirectionFromCenter(_transform.position) *
									   currentPlanet.GetCurrentShield().radius*currentPlanet._cachedTransform.localScale.x;

				Vector3 vMovePosition = vCurrentPosition + _transform.right * vMoveVector.x + _transform.forward * vMoveVector.y;

				// Speed eases toward 1 at a rate set by m_stats.speed and stops changing once it
				// is at or below 1.
				if(currentSpeed > 1f)
				{
					currentSpeed = MathS.Lerp(currentSpeed, 1f, Time.deltaTime * m_stats.speed);
				}

				vMovePosition = MathS.Vector3Lerp(vCurrentPosition, vMovePosition, Time.deltaTime * currentSpeed);
				
				_transform.position = vMovePosition;
				

				Vector3 vDirFromCenter = SessionManager.Instance.CurrentPlanet.GetDirectionFromCenter(_transform.position);
				
				_transform.rotation = Quaternion.FromToRotation(_transform.up, vDirFromCenter) * _transform.rotation;
				
				Vector3 vEuler = graphicsTransform.localRotation.eulerAngles;
				
				vEuler.x = Mathf.LerpAngle(vEuler.x, vEuler.x + 10.0f, Time.deltaTime * m_stats.rotationSpeed);
				vEuler.y = Mathf.LerpAngle(vEuler.y, vEuler.y + 10.0f, Time.deltaTime * m_stats.rotationSpeed);
				
				graphicsTransform.localRotation = Quaternion.Euler(vEuler);
			}
			
			time += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		
		isUpdating = false;
	}
	
	/// <summary>
	/// Applies the full-alpha hit color at once. It then starts the fade, or if a fade is already
	/// running, restarts it by zeroing flashTime.
	/// </summary>
	public void SetHitColor()
	{
		if(debrisGraphics)
		{
			flashMaterial.SetColor("_Color", hittedColor);

			if(!flashEffectOn)
			{
				StartCoroutine(ShowDamage());
			}
			else
			{
				flashTime = 0f;
			}
		}
	}

	IEnumerator ShowDamage()
	{
		flashEffectOn = true;
		flashTime = 0f;
		while(flashTime < 1f)
		{
			if(debrisGraphics)
			{
				// Dividing by 0.5 makes the fade last half a second.
				flashTime += Time.deltaTime / 0.5f;
				
				flashMaterial.SetColor("_Color", MathS.ColorLerp(hittedColor, nonHitColor, flashTime));
				yield return new WaitForEndOfFrame();
			}
			else
				break;

		}
		flashEffectOn = false;
	}
	
	protected void OnTriggerEnter(Collider other)
	{	
		if(!gameObject.activeSelf)
			return;

		CollisionInfo collisionInfo = other.GetComponent<CollisionInfo>();

		if(collisionInfo != null)
		{
				// Hits the owner of the touched collider, passing that owner's own immortal flag
				// and the collider's GameObject as the source.
				collisionInfo.targetObject.CheckCollision(collisionInfo.gameObject, damage, collisionInfo.targetObject.GetStats().isImmortal);

				vMoveVector *= -1;
		}
	}

	public override void CheckCollision (GameObject other, float damage, bool isImmortal)
	{
		// The death branch deactivates the object, so this guard lets death run only once per
		// activation.
		if(!gameObject.activeSelf)
			return;

		m_stats.health -= damage;

		SetHitColor();

		if(m_stats.health <= 0)		
		{
			if(effects != null && effects.dieEffect)
			{
				// The pooled particle is parented here, zeroed locally and then unparented, which
				// copies this debris's world position and rotation. The bonus boxes below use the
				// same steps.
				ParticlePlayer particle = ParticlePool.Instance.GetParticle(effects.dieEffect.name);
				if(particle != null)
				{
					particle.CachedGameObject.SetActive(false);
					particle.CachedTransform.parent = _cachedTransform;
					particle.CachedTransform.localPosition = Vector3.zero;
					particle.CachedTransform.localRotation = Quaternion.identity;
					particle.CachedTransform.parent = null;
				
					if(!particle.CachedGameObject.activeSelf)
					{
						particle.CachedGameObject.SetActive(true);
					}
					else
						particle.Play();
				}
			}
			
			if(effects != null)
				SingletonMonoBehaviour<SoundManager>.singleton.PlayPool(effects.explosionSoundID, _cachedTransform.position);

			// Detached before activation so it stays visible after this debris is deactivated.
			if(objectToShowOnExplode)
			{
				Transform tr = objectToShowOnExplode.transform;
				tr.position = _cachedTransform.position;
				tr.parent = null;
	
				objectToShowOnExplode.SetActive(true);
			}

			
			// The random drop and the forced drop are independent, so one death can spawn both.
			if(randomCollactable)
			{
				BonusBox coll = BonusBoxManager.Instance.GetBonusBox(randomCollactable.name);
				if(coll != null)
				{
					coll.CachedTransform.parent = _cachedTransform;
					coll.CachedTransform.localPosition = Vector3.zero;
					coll.CachedTransform.localRotation = Quaternion.identity;
					coll.CachedTransform.parent = null;
					
					coll.CachedGameObject.SetActive(true);
				}
			}
			
			if(collactables.forcedBox != null)
			{
				BonusBox coll = BonusBoxManager.Instance.GetBonusBox(collactables.forcedBox.name);
				if(coll != null)
				{
					coll.CachedTransform.parent = _cachedTransform;
					coll.CachedTransform.localPosition = Vector3.zero;
					coll.CachedTransform.localRotation = Quaternion.identity;
					coll.CachedTransform.parent = null;
					
					coll.CachedGameObject.SetActive(true);
				}
			}

			SessionManager.Instance.AddHitScore((ulong)m_stats.score);

			OnDie();

			if(this.CachedGameObject != null)
				CachedGameObject.SetActive(false);

			// The counter only grows, so kills made while not authenticated still count. Once a
			// threshold is met, every later kill reports that achievement again.
			int val = PlayerPrefs.GetInt(DEBRISKILLEDID);
			val++;
			PlayerPrefs.SetInt(DEBRISKILLEDID, val);
			
			// Check to see if we have met the game center goal
			if(GameCenter.Instance.IsUserAuthenticated())
			{
				if(val>=justBroomingID._MAXVALUE)
					GameCenter.Instance.ReportAchievementProgress(GameCenter.Achievement(GoogleFu.AchievementID.rowIds.JustBrooming), 100);
				
				if(val>=useaVacuumID._MAXVALUE){
					GameCenter.Instance.ReportAchievementProgress(GameCenter.Achievement(GoogleFu.AchievementID.rowIds.CouldUseaVacuum), 100);
				}
				
				if(val>=quiteMessyID._MAXVALUE){
					GameCenter.Instance.ReportAchievementProgress(GameCenter.Achievement(GoogleFu.AchievementID.rowIds.QuiteMessy), 100);
				}
			}
			
		}
	}
	#endregion
}
