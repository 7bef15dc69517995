using UnityEngine;

/// <summary>
/// A placed defence turret: a destroyable object that, once its Buildable is activated, turns its
/// weapon toward the first enemy its collector holds and fires.
/// </summary>
public class BuildableWeapon : DestroyableObject {

	public WeaponBase weapon;
	public TriggerCollector targetCollector;

	private Buildable buildable;

	protected override void OnAwake(){
		base.OnAwake();
		buildable = GetComponent<Buildable>();
	}

	void FixedUpdate(){
		if(weapon == null || targetCollector == null || (buildable != null && buildable.CurrentState != Buildable.STATE.ACTIVATED))
			return;

		foreach(DestroyableObject obj in targetCollector.collectedList){
			if(obj == null || !obj.CachedGameObject.activeSelf)
				continue;

			Transform weaponTransform = weapon.transform;
			Vector3 dir = (obj.CachedTransform.position - weaponTransform.position).normalized;
			weaponTransform.rotation = Quaternion.FromToRotation(weaponTransform.forward, dir) * weaponTransform.rotation;
			weapon.Shoot();
			return;
		}
	}
}
