/*
 * Makes this object's collider a trigger, and when something enters it, starts whichever of the
 * assigned legacy animation, particle emitter and Animator are set.
 */
using UnityEngine;

public class AnimationEmitterTrigger : MonoBehaviour {

	public GameObject animationTarget;
	public ParticleSystem emitter;

	public Animator animator;

	// Use this for initialization
	void Start () {
		if(collider)
			collider.isTrigger = true;
	}
	
	void OnTriggerEnter () {

		if(animationTarget != null){
			animationTarget.animation.Play();
		}
		
		if(emitter){
			emitter.Play();
		}

		if(animator){
			animator.enabled = true;
		}	
	}
}
