using UnityEngine;

/// <summary>
/// Anything that takes hits: a hit lowers the shield first and then the health, unless the target
/// is immortal; reaching zero health kills it once (hit score, explosion, OnDie). A dead object is
/// deactivated, not destroyed, so it can be reused.
/// </summary>
public class DestroyableObject : MonoBehaviour
{
	[System.Serializable]
	public class Effects
	{
		public string explosionSoundID;
		public GameObject dieEffect;
	}

	public delegate void DieHandler (DestroyableObject obj);
	public event DieHandler OnDieEvent;

	public Effects effects;

	protected Stats m_stats;
	protected Transform _cachedTransform;
	protected GameObject _cachedGameObject;

	public Transform CachedTransform { get { if (_cachedTransform == null) _cachedTransform = transform; return _cachedTransform; } }
	public GameObject CachedGameObject { get { if (_cachedGameObject == null) _cachedGameObject = gameObject; return _cachedGameObject; } }

	void Awake ()
	{
		_cachedTransform = transform;
		_cachedGameObject = gameObject;
		m_stats = GetComponent<Stats>();
		if (effects != null && effects.dieEffect && ParticlePool.Instance != null)
			ParticlePool.Instance.AddParticlePlayer(effects.dieEffect.name, effects.dieEffect.GetComponent<ParticlePlayer>(), 3);
		OnAwake();
	}

	public Stats GetStats ()
	{
		if (m_stats == null)
			m_stats = GetComponent<Stats>();
		return m_stats;
	}

	protected virtual void OnAwake ()
	{
	}

	/// <summary>
	/// other is what does the damage. A dead object takes no more hits, so it dies only once.
	/// </summary>
	public virtual void CheckCollision (GameObject other, float damage, bool isImmortal)
	{
		Stats stats = GetStats();
		if (isImmortal || stats == null || stats.health <= 0)
			return;

		float rest = damage - stats.shield;
		stats.shield = rest > 0 ? 0 : stats.shield - damage;
		if (rest > 0)
			stats.health -= rest;

		if (stats.health <= 0)
		{
			if (effects != null && effects.dieEffect && ParticlePool.Instance != null)
			{
				ParticlePlayer particle = ParticlePool.Instance.GetParticle(effects.dieEffect.name);
				if (particle != null)
				{
					particle.CachedGameObject.SetActive(false);
					particle.CachedTransform.position = CachedTransform.position;
					particle.CachedGameObject.SetActive(true);
				}
			}
			if (effects != null && !string.IsNullOrEmpty(effects.explosionSoundID))
				SingletonMonoBehaviour<SoundManager>.singleton.PlayPool(effects.explosionSoundID, CachedTransform.position);

			if (SessionManager.Instance != null)
				SessionManager.Instance.AddHitScore((ulong)stats.score);

			OnDie();
		}
	}

	protected void NotifyDie ()
	{
		if (OnDieEvent != null)
			OnDieEvent(this);
	}

	protected virtual void OnDie ()
	{
		NotifyDie();
		CachedGameObject.SetActive(false);
	}

	internal virtual bool CanShoot ()
	{
		return GetStats() == null || GetStats().health > 0;
	}
}
