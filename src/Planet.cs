using UnityEngine;

/// <summary>
/// The planet of a mission. Ships, shots and debris move on the sphere of its shield collider,
/// whose world radius is the collider radius times the planet's x scale.
/// </summary>
public class Planet : MonoBehaviour
{
	public Transform _cachedTransform;
	public SphereCollider shield;
	public DestroyableObject shieldGenerator;
	public Colony colony;

	/// <summary>
	/// Called by the session in its Awake: caches the transform and hands the shield to the session.
	/// </summary>
	public void Init ()
	{
		_cachedTransform = transform;
		if (shield == null)
			shield = GetComponent<SphereCollider>();
		if (SessionManager.Instance != null)
			SessionManager.Instance.CurrentPlanetShield = shield;
	}

	public Vector3 GetCenter ()
	{
		return _cachedTransform.position + shield.center;
	}

	public SphereCollider GetCurrentShield ()
	{
		return shield;
	}

	public Vector3 GetDirectionFromCenter (Vector3 position)
	{
		return (position - GetCenter()).normalized;
	}

	/// <summary>
	/// The point projected back onto the shield sphere.
	/// </summary>
	public Vector3 CalculatePosition (Vector3 position)
	{
		return GetCenter() + GetDirectionFromCenter(position) * (shield.radius * _cachedTransform.localScale.x);
	}
}
