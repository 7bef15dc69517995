using UnityEngine;

/// <summary>
/// An enemy ship. It lands on the shield sphere (OnLanding), then, while in the MOVE state, heads
/// for its target: the decoy when one is set, else the shield generator, the colony or the player.
/// Close to the target it stops (OnApproach). Its automatic weapons fire on their cooldown while it
/// moves. Its death counts as a kill for the session and its wave.
/// </summary>
public class AI : Ship
{
	[System.Flags]
	public enum STATE
	{
		NONE = 0,
		MOVE = 1,
	}

	public WeaponBase[] weapons;
	public int aiLevel = 1;
	public float approachDistance = 2f;
	public float landingSpeed = 5f;

	protected float currentSpeed;

	private STATE states = STATE.MOVE;
	private bool isLanded;
	private bool isApproached;
	private bool isLookDirSet;

	public Decoy Decoy { get; set; }

	protected override void OnStart ()
	{
		if (weapons == null || weapons.Length == 0)
			weapons = GetComponentsInChildren<WeaponBase>();
	}

	protected virtual void OnEnable ()
	{
		states = STATE.MOVE;
		isLanded = false;
		isApproached = false;
	}

	protected override float GetMoveSpeed ()
	{
		return currentSpeed;
	}

	protected override void FixedUpdate ()
	{
		if (SessionManager.Instance == null || SessionManager.Instance.CurrentPlanet == null)
			return;

		if (!isLanded)
		{
			Planet planet = SessionManager.Instance.CurrentPlanet;
			Vector3 onSphere = planet.CalculatePosition(CachedTransform.position);
			float step = landingSpeed * Time.deltaTime;
			if (Vector3.Distance(onSphere, _cachedTransform.position) <= step)
			{
				_cachedTransform.position = onSphere;
				isLanded = true;
				OnLanding();
			}
			else
			{
				_cachedTransform.position = Vector3.Lerp(_cachedTransform.position, onSphere, step / Vector3.Distance(onSphere, _cachedTransform.position));
				return;
			}
		}

		if ((states & STATE.MOVE) != 0 && m_stats.health > 0)
		{
			OnMove();
			CheckApproach();
		}

		base.FixedUpdate();
	}

	/// <summary>
	/// The decoy when one is set, else the shield generator, the colony, then the player.
	/// </summary>
	protected DestroyableObject GetTarget ()
	{
		if (Decoy != null && Decoy.gameObject.activeSelf)
			return Decoy;
		Planet planet = SessionManager.Instance.CurrentPlanet;
		if (planet.shieldGenerator != null && planet.shieldGenerator.gameObject.activeSelf)
			return planet.shieldGenerator;
		if (planet.colony != null && planet.colony.gameObject.activeSelf)
			return planet.colony;
		return SessionManager.Instance.PlayerShip;
	}

	/// <summary>
	/// Called every physics step in the MOVE state: steers toward the target unless a look direction
	/// was set this step. The bosses ease their own speed; only a plain enemy's is eased here.
	/// </summary>
	protected virtual void OnMove ()
	{
		if (GetType() == typeof(AI))
			currentSpeed = Mathf.Lerp(currentSpeed, m_stats.speed, Time.deltaTime * 2f);
		DestroyableObject target = GetTarget();
		if (target == null)
			return;

		Vector3 direction = (target.CachedTransform.position - CachedTransform.position).normalized;
		if (!isLookDirSet)
			SetMoveDir(new Vector3(Vector3.Dot(direction, _cachedTransform.right), -Vector3.Dot(direction, _cachedTransform.forward), 0));
		isLookDirSet = false;
	}

	/// <summary>
	/// Run after every AI's OnMove, overridden or not: close to the target it stops (OnApproach once).
	/// </summary>
	void CheckApproach ()
	{
		DestroyableObject target = GetTarget();
		if (target == null)
			return;

		Planet planet = SessionManager.Instance.CurrentPlanet;
		float distance = MathTools.DistanceOnSphere(planet.GetDirectionFromCenter(_cachedTransform.position),
		                                            planet.GetDirectionFromCenter(target.CachedTransform.position),
		                                            planet.GetCurrentShield().radius * planet._cachedTransform.localScale.x);
		if (distance < approachDistance)
		{
			currentSpeed = 0;
			if (!isApproached)
			{
				isApproached = true;
				OnApproach();
			}
		}
	}

	protected virtual void OnLanding ()
	{
	}

	protected virtual void OnApproach ()
	{
	}

	protected override void OnDie ()
	{
		states = STATE.NONE;
		if (SessionManager.Instance != null)
			SessionManager.Instance.AddCurrentKillCount();
		NotifyDie();
		if (SessionManager.Instance != null)
			SessionManager.Instance.DecreaseCurrentEnemys(this);
		else
			CachedGameObject.SetActive(false);
	}

	internal override bool CanShoot ()
	{
		return base.CanShoot() && enabled && (states & STATE.MOVE) != 0;
	}

	protected WeaponBase GetWeaponOfType (System.Type type)
	{
		foreach (WeaponBase w in weapons)
		{
			if (w != null && w.GetType() == type)
				return w;
		}
		return null;
	}

	/// <summary>
	/// Same local form as SetMoveDir; it takes the place of the steering toward the target for
	/// this step.
	/// </summary>
	protected void SetLookDir (Vector3 dir)
	{
		SetMoveDir(dir);
		isLookDirSet = true;
	}

	public void SetCurrentSpeed (float speed)
	{
		currentSpeed = speed;
	}

	public void SetStates (STATE s)
	{
		states |= s;
	}

	protected void RemoveStates (STATE s)
	{
		states &= ~s;
	}

	public void ClearAllStates ()
	{
		states = STATE.NONE;
	}
}
