using UnityEngine;

/// <summary>
/// The Buildable of the ship's special weapon. A decoy carries one beside its Decoy; a push special
/// pushes every AI its collector holds away from the player when it is let go.
/// </summary>
public class SpecialWeapon : Buildable {

	public TriggerCollector targetCollector;
	public float pushForce = 0f;

	protected override void OnActivated(){
		base.OnActivated();

		if(targetCollector == null || pushForce <= 0f)
			return;

		foreach(DestroyableObject obj in targetCollector.collectedList){
			AI ai = obj as AI;
			if(ai == null)
				continue;

			PushEffect push = ai.GetComponent<PushEffect>();
			if(push != null)
				push.Reset();
			else
				push = ai.gameObject.AddComponent<PushEffect>();

			push.SetPushForce(pushForce);
		}

		Destroy(CachedGameObject);
	}
}
