using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Collects the destroyable objects of one side that are inside its trigger: enemies, or the
/// player's objects when collectPlayer is set. A collected object that dies leaves the list at
/// once and raises TargetDestroyed.
/// </summary>
public class TriggerCollector : MonoBehaviour
{
	public delegate void TargetHandler (DestroyableObject target);

	public event TargetHandler TargetAddEvent;
	public event TargetHandler TargetRemoveEvent;
	public event TargetHandler TargetDestroyed;

	public bool collectPlayer = false;
	public List<DestroyableObject> collectedList = new List<DestroyableObject> ();

	void Awake ()
	{
		if (collider)
			collider.isTrigger = true;
	}

	/// <summary>
	/// The object a collider belongs to, named by its CollisionInfo as for projectiles.
	/// </summary>
	private static DestroyableObject FindTarget (Collider other)
	{
		CollisionInfo info = other.GetComponent<CollisionInfo> ();
		return info != null ? info.targetObject : other.GetComponent<DestroyableObject> ();
	}

	void OnTriggerEnter (Collider other)
	{
		if (!enabled)
			return;

		DestroyableObject target = FindTarget (other);
		if (target == null || collectedList.Contains (target))
			return;

		Stats stats = target.GetStats ();
		if ((stats != null && stats.isPlayer) != collectPlayer)
			return;

		// Pooled objects that were turned off never sent OnTriggerExit.
		collectedList.RemoveAll (o => o != null && !o.gameObject.activeSelf);

		collectedList.Add (target);
		target.OnDieEvent -= OnTargetDie;
		target.OnDieEvent += OnTargetDie;
		if (TargetAddEvent != null)
			TargetAddEvent (target);
	}

	void OnTriggerExit (Collider other)
	{
		DestroyableObject target = FindTarget (other);
		if (target == null || !collectedList.Remove (target))
			return;

		target.OnDieEvent -= OnTargetDie;
		if (TargetRemoveEvent != null)
			TargetRemoveEvent (target);
	}

	void OnTargetDie (DestroyableObject target)
	{
		target.OnDieEvent -= OnTargetDie;
		if (collectedList.Remove (target) && TargetDestroyed != null)
			TargetDestroyed (target);
	}
}
