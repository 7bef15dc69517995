using UnityEngine;

/// <summary>
/// The player's ship. It lives across levels and joins the session of each level it finds (placed
/// at the session's spawn point, lives and health restored). On death it loses a life and raises
/// OnShipExplosion; while lives remain it comes back after respawnTime. In the hangar it holds the
/// parts: hull and main weapon in their slots, armour, defences, nukes and the inventory.
/// </summary>
public class PlayerShip : Ship
{
	[System.Serializable]
	public class PartSlots
	{
		public Transform hullSlot;
		public Transform mainWeaponSlot;
	}

	protected const string NUKECOUNTID = "NukeCount";

	public event System.Action OnShipExplosion;

	public PartSlots partSlots;
	public GameObject mainWeaponHolder;
	public Hull shipHull;
	public WeaponBase mainWeapon;
	public Armor armor;
	public GameObject[] buildables = new GameObject[3];
	public SpecialWeapon specialWeapon;
	/// <summary>
	/// Saved at every change, so a fired or bought nuke is kept across launches.
	/// </summary>
	public int nukeCount
	{
		get { return m_nukeCount; }
		set
		{
			m_nukeCount = value;
			PlayerPrefs.SetInt(NUKECOUNTID, value);
		}
	}
	public Camera mainCamera;
	public float respawnTime = 3f;
	public Inventory inventory = new Inventory();

	private int m_nukeCount = 0;
	private float respawnTimer = 0f;
	private SessionManager joinedSession;

	protected override void OnAwake ()
	{
		base.OnAwake();
		DontDestroyOnLoad(gameObject);
		inventory.Load();
		if (PlayerPrefs.HasKey(NUKECOUNTID))
			nukeCount = PlayerPrefs.GetInt(NUKECOUNTID);
		UpdateSlots();
	}

	void Update ()
	{
		SessionManager session = SessionManager.Instance;
		if (session != null && session != joinedSession)
			JoinSession(session);

		if (m_stats.health <= 0 && m_stats.CurrentLifes > 0)
		{
			respawnTimer -= Time.deltaTime;
			if (respawnTimer <= 0)
			{
				m_stats.Reset();
				if (shipHullHolder)
					shipHullHolder.SetActive(true);
			}
		}
	}

	void JoinSession (SessionManager session)
	{
		joinedSession = session;
		if (session.playerSpawnPosition != null)
		{
			CachedTransform.position = session.playerSpawnPosition.position;
			CachedTransform.rotation = session.playerSpawnPosition.rotation;
		}
		m_stats.CurrentLifes = m_stats.startLifes;
		m_stats.Reset();
		if (shipHullHolder)
			shipHullHolder.SetActive(true);
		session.PlayerShip = this;
		session.MainCamera = mainCamera;
	}

	protected override void OnDie ()
	{
		NotifyDie();
		m_stats.CurrentLifes--;
		if (OnShipExplosion != null)
			OnShipExplosion();
		if (shipHullHolder)
			shipHullHolder.SetActive(false);
		respawnTimer = respawnTime;
	}

	/// <summary>
	/// The guns fire only while a mission is being played.
	/// </summary>
	internal override bool CanShoot ()
	{
		return base.CanShoot() && enabled && SessionManager.Instance != null && SessionManager.Instance.CurrentSessionState == SessionManager.GameState.GameStarted;
	}

	/// <summary>
	/// The respawn progress, from 0 at death to 1 when the ship is back.
	/// </summary>
	public float RegenerateValue ()
	{
		return respawnTimer > 0 ? 1f - respawnTimer / respawnTime : 1f;
	}

	public Inventory GetInventory ()
	{
		return inventory;
	}

	public void Save ()
	{
		PlayerPrefs.SetInt(NUKECOUNTID, nukeCount);
		inventory.Save();
	}

	/// <summary>
	/// Reads the hull and the main weapon again from their slots after a swap, and takes the shield
	/// from the armour.
	/// </summary>
	public void UpdateSlots ()
	{
		if (partSlots != null && partSlots.hullSlot != null && partSlots.hullSlot.childCount > 0)
		{
			shipHull = partSlots.hullSlot.GetChild(0).GetComponent<Hull>();
			if (shipHull != null && shipHull.weaponHolder)
				partSlots.mainWeaponSlot = shipHull.weaponHolder.transform.GetChild(0);
		}
		if (partSlots != null && partSlots.mainWeaponSlot != null && partSlots.mainWeaponSlot.childCount > 0)
			mainWeapon = partSlots.mainWeaponSlot.GetChild(0).GetComponent<WeaponBase>();
		if (armor != null)
		{
			armor.Init();
			m_stats.maxShield = armor.shieldValue;
		}
	}
}
