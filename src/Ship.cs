using UnityEngine;

/// <summary>
/// A ship that flies on the shield sphere of the current planet. Its move direction is local to the
/// ship: x along its right, y along its back. The hull holder turns to face the way it moves.
/// </summary>
public class Ship : DestroyableObject
{
	public TriggerCollector closestTargetsCollector;
	public GameObject shipHullHolder;
	public GameObject shipHullGraphics;

	protected Transform _cachedHullHolderTransform;
	protected Transform _cachedHullGraphicsTransform;
	protected Vector3 m_vMoveDir;

	protected override void OnAwake ()
	{
		_cachedHullHolderTransform = shipHullHolder ? shipHullHolder.transform : CachedTransform;
		_cachedHullGraphicsTransform = shipHullGraphics ? shipHullGraphics.transform : _cachedHullHolderTransform;
	}

	void Start ()
	{
		OnStart();
	}

	protected virtual void OnStart ()
	{
	}

	public void SetMoveDir (Vector3 dir)
	{
		m_vMoveDir = dir;
	}

	protected virtual float GetMoveSpeed ()
	{
		return m_stats != null ? m_stats.speed : 0;
	}

	protected virtual void FixedUpdate ()
	{
		if (SessionManager.Instance == null || SessionManager.Instance.CurrentPlanet == null)
			return;

		Planet planet = SessionManager.Instance.CurrentPlanet;
		Vector3 up = planet.GetDirectionFromCenter(CachedTransform.position);
		_cachedTransform.rotation = Quaternion.FromToRotation(_cachedTransform.up, up) * _cachedTransform.rotation;

		float speed = GetMoveSpeed();
		if (speed <= 0 || (m_vMoveDir.x == 0 && m_vMoveDir.y == 0))
			return;

		Vector3 dir = _cachedTransform.right * m_vMoveDir.x - _cachedTransform.forward * m_vMoveDir.y;
		dir.Normalize();
		if (_cachedHullHolderTransform != null && _cachedHullHolderTransform != _cachedTransform)
		{
			_cachedHullHolderTransform.rotation = Quaternion.FromToRotation(_cachedHullHolderTransform.forward, dir) * _cachedHullHolderTransform.rotation;
			_cachedHullHolderTransform.rotation = Quaternion.FromToRotation(_cachedHullHolderTransform.up, up) * _cachedHullHolderTransform.rotation;
		}
		_cachedTransform.position = planet.CalculatePosition(_cachedTransform.position + dir * (speed * Time.deltaTime));
	}
}
