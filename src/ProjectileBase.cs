/*
 * ProjectileBase moves a shot across the current planet at a fixed distance from the planet center
 * and applies a hit when its trigger touches something. Awake caches transforms, silences the
 * trail and seeds six per-weapon kill counters; OnEnable and Init start the time-to-live clock.
 * Each FixedUpdate either removes an expired shot or steps it along its holder's heading. It then
 * projects the shot back onto the sphere set by SetDistance and turns the holder to face the
 * motion. OnTriggerEnter passes the touched collider's CollisionInfo to DoDamage, which damages
 * the target, counts kills per owner weapon type, plays the hit particle and removes a
 * non-penetrating shot.
 */
using UnityEngine;

public class ProjectileBase : MonoBehaviour
{
	/// <summary>
	/// PlayerPrefs keys for lifetime kill counts per weapon type, each seeded to 0 in Awake.
	/// </summary>
	protected const string BREWSTERKILLID = "Brewster_KillID";
	protected const string REPEATERKILLID = "Repeater_KillID";
	protected const string SCATTERKILLID = "Scatter_KillID";
	protected const string BAZOOKAKILLID = "Bazooka_KillID";
	protected const string TESLAKILLID = "TESLA_KillID";
	protected const string RAILGUNKILLID = "Railgun_KillID";
	
	public bool penetrating = false;										//	Should projectil go thought an enemie ?
	
	public GameObject onHitParticle;										//	Prefab particle to show when projectil hit
	
	/// <summary>
	/// Optional child that supplies the heading and is turned to face the motion; without it the
	/// projectile's own transform is used.
	/// </summary>
	public GameObject projectileHolder;
	
	public bool areaEffect = false;
	public GameObject areaEffectParticle;									//	Prefab of the particle to show at explosion radius
	
	public float moveSpeed = 2f;											//	Move speed
	public float TTL = 2f;													//	Time to live of the projectil
	
	public TriggerCollector targetCollector;

	protected Transform _cachedTransform;
	protected Transform _cachedHolderTransform;
	private GameObject cachedGameObject;
	protected Transform onHitParticleTransform;
	
	public DamageContainer[] damageContainer;
	public DamageContainer[] shieldDamageContainer;
	/// <summary>
	/// Fallback for GetDamage, and also the amount DoDamage passes to the target.
	/// </summary>
	public float defaultDamage = 4f;										//	Default projectil damage
	public float defaultDamageToShield = 2f;								//	Default projectil damage to shield
	public float killRange = 5f;											//  The range for definining a kill for a projectile vs a target

	public string blastSoundID;
	public string onHitSoundID;
	
	public ParticleSystem m_particleSystem;																//	Particle attached to projectile (trail particle)
	private float particleSimulateTime = 0;																//	Time that particle self simulate

	private float time = -1;
	private Vector3 m_vDir;

	private Vector3 vCurrentPlanetCenter;
	private Vector3 vDirFromPlanet;
	private float yDir;
	private float xDir;
	protected Vector3 vNewPosition;
	private Vector3 vLookDir;

	protected GameObject owner;
	private WeaponBase.TYPE ownerWeaponType;
	/// <summary>
	/// Radius around the planet center at which the shot is held on every step. It is 0 until
	/// SetDistance is called.
	/// </summary>
	private float startDistance;

	protected Transform target;
	
	protected UpgradeInfo upgradeInfo;
	/// <summary>
	/// Added to every value that GetDamage and GetDamageToShield return.
	/// </summary>
	protected float damageUpgrade = 0;
	/// <summary>
	/// Multiplies the length of each step toward the heading.
	/// </summary>
	public float speedFactorIncrease = 1;

	protected bool TTLActivated = false;						//	If TTL for the projectil is activated
	protected float timeStarted;								//	Time when projectil was enabled, so we can calc TTL
	
	/// <summary>
	/// SmoothDamp velocity carried from one FixedUpdate step to the next.
	/// </summary>
	private Vector3 velo;
	private Transform trailParentCache;
	private ParticleSystem[] particles;

	protected Planet currentPlanet;
	private SphereCollider planetShield;

	public delegate void DestroyDelegate(ProjectileBase go);
	/// <summary>
	/// When it has subscribers, Remove hands the projectile to them instead of destroying it.
	/// </summary>
	public event DestroyDelegate OnDestroyEvent;

	private void Awake()
	{
		_cachedTransform = transform;
		cachedGameObject = gameObject;

		if(projectileHolder != null)
			_cachedHolderTransform = projectileHolder.transform;
		else
			_cachedHolderTransform = _cachedTransform;
		
		if(m_particleSystem == null)
		{
			m_particleSystem = GetComponentInChildren<ParticleSystem>();
		}
		
		// Trail emission stays off until OnEnable turns it on.
		if(m_particleSystem)
			m_particleSystem.enableEmission = false;
		
		// Kinematic and frozen so physics never moves the shot; FixedUpdate sets its transform
		// instead.
		if(rigidbody)
		{
			rigidbody.useGravity = false;
			rigidbody.constraints = RigidbodyConstraints.FreezeAll;
			rigidbody.isKinematic = true;
		}

		SingletonMonoBehaviour<SoundManager>.singleton.PoolSound("Richochet");
		
		// Registers the hit particle under the prefab's name, which DoDamage later uses to fetch
		// it from the pool.
		if(onHitParticle != null && ParticlePool.Instance != null)
			ParticlePool.Instance.AddParticlePlayer(onHitParticle.name, onHitParticle.GetComponent<ParticlePlayer>(), 10);
		
        // Creates each counter at 0 so DoDamage can read and increment it.
        if (!PlayerPrefs.HasKey(BREWSTERKILLID))
        {
            PlayerPrefs.SetInt(BREWSTERKILLID, 0);
        }
        if (!PlayerPrefs.HasKey(REPEATERKILLID))
        {
            PlayerPrefs.SetInt(REPEATERKILLID, 0);
        }
        if (!PlayerPrefs.HasKey(SCATTERKILLID))
        {
            PlayerPrefs.SetInt(SCATTERKILLID, 0);
        }
        if (!PlayerPrefs.HasKey(BAZOOKAKILLID))
        {
            PlayerPrefs.SetInt(BAZOOKAKILLID, 0);
        }
        if (!PlayerPrefs.HasKey(TESLAKILLID))
        {
            PlayerPrefs.SetInt(TESLAKILLID, 0);
        }
        if (!PlayerPrefs.HasKey(RAILGUNKILLID))
        {
            PlayerPrefs.SetInt(RAILGUNKILLID, 0);
        }
	}
	
	void Start ()
	{
		OnStart();
	}

	public virtual void OnEnable ()
	{
		// With a TTL of 0 or below, the clock is not started here.
		if(TTL > 0)
		{
			TTLActivated = true;
			timeStarted = Time.time;
		}
		
		// Clears targets collected during an earlier activation.
		if(targetCollector != null)
			targetCollector.collectedList.Clear();
		
		if(m_particleSystem != null)
			m_particleSystem.enableEmission = true;
		
		particleSimulateTime = 0f;
	}

	/// <summary>
	/// Restarts only the TTL clock and leaves emission, the collector and the trail time untouched.
	/// </summary>
	public void Init()
	{
		if(TTL > 0)
		{
			TTLActivated = true;
			timeStarted = Time.time;
		}
	}

	public GameObject CachedGameObject
	{
		get{ return cachedGameObject; }
	}

	/// <summary>
	/// With subscribers present, the object is neither destroyed nor deactivated here; what happens
	/// to it is up to them.
	/// </summary>
	public void Remove()
	{
		if(OnDestroyEvent != null)
			OnDestroyEvent.Invoke(this);
		else
			Destroy(gameObject);
	}
	
	public void SetSpeedFactor(float factor)
	{
		speedFactorIncrease = factor;
	}

	protected virtual void OnStart()
	{
	}
	
	public void SetOwner(GameObject obj)
	{
		this.owner = obj;
	}

	public void SetOwnerWeaponType(WeaponBase.TYPE weaponType)
	{
		this.ownerWeaponType = weaponType;
	}

	public void SetTarget(Transform target)
	{
		this.target = target;
	}

	public GameObject GetOwner()
	{
		return owner;
	}

	///	<summary>
	///	FixedUpdate this instance.
	///	</summary>
	protected virtual void FixedUpdate()
	{
		// Without a planet the shot stands still and its TTL is not checked.
		if(SessionManager.Instance==null||SessionManager.Instance.CurrentPlanet==null)
			return;

		if(!cachedGameObject.activeSelf)
			return;
		
		if(TTLActivated)
		{
			// Example: a TTL of 2 with an enable at time 10 removes the shot on the first step at
			// or after time 12.
			if(Time.time - timeStarted >= TTL)
			{
				Remove();
				return;
			}
		}
		
		// Inside FixedUpdate, Time.deltaTime is the fixed step, and Simulate is given the total
		// time since the last enable.
		particleSimulateTime += Time.deltaTime;
		if(m_particleSystem)
		{
			m_particleSystem.Simulate(particleSimulateTime, true);
		}
		
		
		currentPlanet = SessionManager.Instance.CurrentPlanet;
		planetShield = SessionManager.Instance.CurrentPlanetShield;
		
		// The sphere's center is the planet position plus the shield collider's center offset.
		vCurrentPlanetCenter = currentPlanet._cachedTransform.position + planetShield.center;
		vDirFromPlanet = currentPlanet.GetDirectionFromCenter(_cachedTransform.position);
		
		// Turns the up axis to point away from the planet, which keeps the forward and right axes
		// tangent to the surface.
		_cachedTransform.rotation = Quaternion.FromToRotation(_cachedTransform.up, vDirFromPlanet) * _cachedTransform.rotation;

		// The holder's forward split into the shot's forward and right axes gives the heading
		// across the surface; without a projectileHolder the shot's own forward is the heading.
		yDir = Vector3.Dot(_cachedHolderTransform.forward, _cachedTransform.forward);
		xDir = Vector3.Dot(_cachedHolderTransform.forward, _cachedTransform.right);

		// A 0.0005 smooth time lands almost exactly on the target. Both dot products come from
		// unit axes, so the heading is at most one unit long. Example: a holder aligned with the
		// shot's forward and a factor of 1 give yDir 1, xDir 0 and a step of about one unit.
		vNewPosition = Vector3.SmoothDamp(
			_cachedTransform.position, _cachedTransform.position + _cachedTransform.forward*yDir*speedFactorIncrease + _cachedTransform.right*xDir*speedFactorIncrease, ref velo, 0.0005f);

		// Pulls the point back to radius startDistance from the planet center so the shot keeps
		// its altitude. While startDistance is still 0 it lands on the center itself.
		vNewPosition = vCurrentPlanetCenter + (vNewPosition - vCurrentPlanetCenter).normalized * startDistance;
		
		_cachedTransform.position = vNewPosition;

		vLookDir = _cachedTransform.forward*yDir + _cachedTransform.right*xDir;
		vLookDir.Normalize();

		if(projectileHolder != null)
		{
			// Faces the holder along the motion, then re-aligns its up axis with the shot's up so
			// it lies flat on the surface.
			_cachedHolderTransform.rotation = Quaternion.FromToRotation(_cachedHolderTransform.forward, vLookDir) * _cachedHolderTransform.rotation;
			_cachedHolderTransform.rotation = Quaternion.FromToRotation(_cachedHolderTransform.up, _cachedTransform.up) * _cachedHolderTransform.rotation;
		}
	}
	
	///	<summary>
	///	The shooting dir, normalized.
	///	normalized vector = direction, so feel free to rotate
	///	</summary>
	public void ShootingDir(Vector3 vDir)
	{
		m_vDir = vDir;
	}
	
	///	<summary>
	///	Sets the distance of the projectil from the planet center
	///	</summary>
	public void SetDistance(float distance)
	{
		startDistance = distance;
	}

	/// <summary>
	/// Returns the first entry whose damageTo equals id, plus damageUpgrade, or else defaultDamage
	/// plus damageUpgrade. Example: an entry {Boss, 10} with upgrade 1 and defaultDamage 4 gives 11
	/// for Boss and 5 for any other id.
	/// </summary>
	public float GetDamage(string id)
	{
		foreach(DamageContainer dc in damageContainer)
		{
			if(id.CompareTo(dc.damageTo) == 0)
			{
				return dc.amount + damageUpgrade;
			}
		}
		
		return defaultDamage + damageUpgrade;
	}
	
	/// <summary>
	/// Same lookup over shieldDamageContainer, with defaultDamageToShield as the fallback.
	/// </summary>
	public float GetDamageToShield(string id)
	{
		foreach(DamageContainer dc in shieldDamageContainer)
		{
			if(id.CompareTo(dc.damageTo) == 0)
			{
				return dc.amount + damageUpgrade;
			}
		}
		
		return defaultDamageToShield + damageUpgrade;
	}
	
	/// <summary>
	/// Every trigger contact reaches DoDamage. A collider without CollisionInfo passes null, which
	/// skips the damage but still plays the hit particle and removes a non-penetrating shot.
	/// </summary>
	public virtual void OnTriggerEnter(Collider other)
	{
		CollisionInfo collision = other.GetComponent<CollisionInfo>();
		DoDamage(collision);
	}
	
	protected virtual void DoDamage(CollisionInfo info)
	{
		// An inactive shot hits nothing.
		if(!cachedGameObject.activeSelf)
			return;
		
		if(info != null)
		{
			if(info.targetObject != null)
			{
				// Passes defaultDamage with this shot as the source and the target's own immortal
				// flag.
				info.targetObject.CheckCollision(cachedGameObject, defaultDamage, info.targetObject.GetStats().isImmortal);
			

				if(info.targetObject.GetStats().isImmortal)
					SingletonMonoBehaviour<SoundManager>.singleton.PlayPool("Richochet",_cachedTransform.position);

				// Health is read after the hit, so health at or below 0 counts as a kill for the
				// weapon type set through SetOwnerWeaponType.
				if(info.targetObject.GetStats().health <= 0)
				{
					if(ownerWeaponType == WeaponBase.TYPE.BREWSTER)
					{
						GoogleFu.AchievementIDRow steadyHandRow = GoogleFu.AchievementID.Instance.GetRow(GoogleFu.AchievementID.rowIds.SteadyHand);
						GoogleFu.AchievementIDRow keeneyeRow = GoogleFu.AchievementID.Instance.GetRow(GoogleFu.AchievementID.rowIds.Keeneye);
						GoogleFu.AchievementIDRow masterBrewerRow = GoogleFu.AchievementID.Instance.GetRow(GoogleFu.AchievementID.rowIds.MasterBrewer);
						
						// Each weapon branch increments its own persistent counter. When the
						// player is authenticated, it reports each of three achievements at 100
						// once the counter reaches that row's _MAXVALUE.
						int val = PlayerPrefs.GetInt(BREWSTERKILLID);
						val++;
						PlayerPrefs.SetInt(BREWSTERKILLID, val);
						
						// Check to see if we have met the game center goal
						if(GameCenter.Instance.IsUserAuthenticated())
						{
							if( val >= steadyHandRow._MAXVALUE)
								GameCenter.Instance.ReportAchievementProgress(GameCenter.Achievement(GoogleFu.AchievementID.rowIds.SteadyHand), 100);

							if( val >= keeneyeRow._MAXVALUE)
								GameCenter.Instance.ReportAchievementProgress(GameCenter.Achievement(GoogleFu.AchievementID.rowIds.Keeneye), 100);

							if( val >= masterBrewerRow._MAXVALUE)
								GameCenter.Instance.ReportAchievementProgress(GameCenter.Achievement(GoogleFu.AchievementID.rowIds.MasterBrewer), 100);
						}

					}
					else if(ownerWeaponType == WeaponBase.TYPE.REPEATER)
					{
						GoogleFu.AchievementIDRow bulletswarmRow = GoogleFu.AchievementID.Instance.GetRow(GoogleFu.AchievementID.rowIds.Bulletswarm);
						GoogleFu.AchievementIDRow stingerRow = GoogleFu.AchievementID.Instance.GetRow(GoogleFu.AchievementID.rowIds.Stinger);
						GoogleFu.AchievementIDRow leaditrainRow = GoogleFu.AchievementID.Instance.GetRow(GoogleFu.AchievementID.rowIds.Leaditrain);
						
						int val = PlayerPrefs.GetInt(REPEATERKILLID);
						val++;
						PlayerPrefs.SetInt(REPEATERKILLID, val);
						
						// Check to see if we have met the game center goal
						if(GameCenter.Instance.IsUserAuthenticated())
						{
							if( val >= bulletswarmRow._MAXVALUE)
								GameCenter.Instance.ReportAchievementProgress(GameCenter.Achievement(GoogleFu.AchievementID.rowIds.Bulletswarm), 100);

							if( val >= stingerRow._MAXVALUE)
								GameCenter.Instance.ReportAchievementProgress(GameCenter.Achievement(GoogleFu.AchievementID.rowIds.Stinger), 100);
							
							if( val >= leaditrainRow._MAXVALUE)
								GameCenter.Instance.ReportAchievementProgress(GameCenter.Achievement(GoogleFu.AchievementID.rowIds.Leaditrain), 100);

						}
					}
					else if(ownerWeaponType == WeaponBase.TYPE.SCATTERGUN)
					{
						GoogleFu.AchievementIDRow spreaditoverRow = GoogleFu.AchievementID.Instance.GetRow(GoogleFu.AchievementID.rowIds.Spreaditover);
						GoogleFu.AchievementIDRow swipeitoffRow = GoogleFu.AchievementID.Instance.GetRow(GoogleFu.AchievementID.rowIds.Swipeitoff);
						GoogleFu.AchievementIDRow restinPiecesRow = GoogleFu.AchievementID.Instance.GetRow(GoogleFu.AchievementID.rowIds.RestinPieces);
						
						int val = PlayerPrefs.GetInt(SCATTERKILLID);
						val++;
						PlayerPrefs.SetInt(SCATTERKILLID, val);

						// Check to see if we have met the game center goal
						if(GameCenter.Instance.IsUserAuthenticated())
						{
							if( val >= spreaditoverRow._MAXVALUE)
								GameCenter.Instance.ReportAchievementProgress(GameCenter.Achievement(GoogleFu.AchievementID.rowIds.Spreaditover), 100);

							if( val >= swipeitoffRow._MAXVALUE)
								GameCenter.Instance.ReportAchievementProgress(GameCenter.Achievement(GoogleFu.AchievementID.rowIds.Swipeitoff), 100);
							
							if( val >= restinPiecesRow._MAXVALUE)
								GameCenter.Instance.ReportAchievementProgress(GameCenter.Achievement(GoogleFu.AchievementID.rowIds.RestinPieces), 100);
						}

					}
					else if(ownerWeaponType == WeaponBase.TYPE.RAILGUN)
					{
						GoogleFu.AchievementIDRow pokingRow = GoogleFu.AchievementID.Instance.GetRow(GoogleFu.AchievementID.rowIds.Poking);
						GoogleFu.AchievementIDRow spearheadRow = GoogleFu.AchievementID.Instance.GetRow(GoogleFu.AchievementID.rowIds.Spearhead);
						GoogleFu.AchievementIDRow iseetroughyouRow = GoogleFu.AchievementID.Instance.GetRow(GoogleFu.AchievementID.rowIds.Iseetroughyou);
						
						int val = PlayerPrefs.GetInt(RAILGUNKILLID);
						val++;
						PlayerPrefs.SetInt(RAILGUNKILLID, val);
						
						// Check to see if we have met the game center goal
						if(GameCenter.Instance.IsUserAuthenticated())
						{
							if( val >= pokingRow._MAXVALUE)
								GameCenter.Instance.ReportAchievementProgress(GameCenter.Achievement(GoogleFu.AchievementID.rowIds.Poking), 100);

							if( val >= spearheadRow._MAXVALUE)
								GameCenter.Instance.ReportAchievementProgress(GameCenter.Achievement(GoogleFu.AchievementID.rowIds.Spearhead), 100);

							if( val >= iseetroughyouRow._MAXVALUE)
								GameCenter.Instance.ReportAchievementProgress(GameCenter.Achievement(GoogleFu.AchievementID.rowIds.Iseetroughyou), 100);
						}

					}	
				}
			}
		}

		if(onHitParticle != null)
		{
			ParticlePlayer particle = ParticlePool.Instance.GetParticle(onHitParticle.name);
			if(particle != null)
			{
				// Deactivating, moving and reactivating the pooled particle restarts it at the hit
				// point even if it was already playing.
				particle.CachedGameObject.SetActive(false);
				particle.CachedTransform.position = CachedTransform.position;
				particle.CachedGameObject.SetActive(true);
			}
		}
		
		// Penetrating shots stay active and can register further contacts.
		if(!penetrating)
		{
			Remove();
		}
	}

  public Transform CachedTransform
  {
    get{ return _cachedTransform; }
  }

}
