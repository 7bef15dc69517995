using UnityEngine;

/// <summary>
/// A pickup kept in the BonusBoxManager's pool. The player ship picks it up by touching it: OnBonus
/// runs once, may hand the ship a special weapon, and the box goes back to the pool.
/// </summary>
public class BonusBox : MonoBehaviour
{
	public SpecialWeapon specialWeapon;

	private Transform _cachedTransform;
	private GameObject _cachedGameObject;
	private bool isTaken = false;

	public Transform CachedTransform { get { if (_cachedTransform == null) _cachedTransform = transform; return _cachedTransform; } }
	public GameObject CachedGameObject { get { if (_cachedGameObject == null) _cachedGameObject = gameObject; return _cachedGameObject; } }

	void OnEnable ()
	{
		isTaken = false;
	}

	void OnTriggerEnter (Collider other)
	{
		if (isTaken)
			return;

		for (Transform t = other.transform; t != null; t = t.parent)
		{
			if (t.GetComponent<PlayerShip>() != null)
			{
				OnBonus();
				return;
			}
		}
	}

	public virtual void OnBonus ()
	{
		if (isTaken)
			return;
		isTaken = true;

		if (specialWeapon != null && SessionManager.Instance != null && SessionManager.Instance.PlayerShip != null)
			SessionManager.Instance.PlayerShip.specialWeapon = specialWeapon;

		OnDeactivate();
	}

	protected virtual void OnDeactivate ()
	{
		CachedGameObject.SetActive(false);
	}
}
