/*
 * Finds inspector-listed scene objects by string ID and starts or toggles them: an Animator is
 * enabled, a legacy animation or particle system is played unless already playing, and a plain
 * GameObject is activated or deactivated by name. Each lookup walks its list in order and stops at
 * the first match, so with duplicate IDs only the earliest entry acts.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AnimationEventScript : MonoBehaviour {

	[System.Serializable]
	public class Animations
	{
		public string animationID;
		public GameObject animationTarget;
	}
	[System.Serializable]
	public class Emitters
	{
		public string emitterID;
		public GameObject emitterTarget;
	}

	[System.Serializable]
	public class Animators
	{
		public string animatorID;
		public GameObject animatorTarget;
	}

	public List<Animators> animators		= new List<Animators>();
	public List<Animations> animations 		= new List<Animations>();
	public List<Emitters> particles			= new List<Emitters>();
	public List<GameObject> objects			= new List<GameObject>();
	
	public void PlayAnimator (string objectName) {
		
		if(animators != null){
			foreach(AnimationEventScript.Animators _animator in animators){
				
				if(objectName != null && _animator.animatorID != null){
					
					
					if(_animator.animatorID != null && objectName == _animator.animatorID){
						
						// The matched target must have an Animator component, or this line throws.
						_animator.animatorTarget.GetComponent<Animator>().enabled	= true;					
						break;
					}
					// Only the last entry, reached without a match, shows the ID is missing.
					else if(_animator == animators[animators.Count - 1]){
						Debug.LogError("Cannot find " + objectName + ". Make sure you type animator ID correclty.");
					}
					
				}
			}
		}
	}

	public void PlayAnimation (string objectName) {
		
		if(animations != null){
			foreach(AnimationEventScript.Animations _animation in animations){
				
				if(objectName != null && _animation.animationTarget != null && _animation.animationID != null){

					// Entries with a null target or ID are skipped, and an unknown name is ignored
					// without logging, unlike PlayAnimator.
					if(objectName == _animation.animationID){
						if(!_animation.animationTarget.animation.isPlaying)
							_animation.animationTarget.animation.Play();	
						break;
					}
					
				}
			}
		}
	}
	
	public void PlayEmitter(string emitterName)
	{
		
		if(particles != null)
		{
			foreach (AnimationEventScript.Emitters _emitter in particles) {
				
				if(emitterName != null && _emitter.emitterTarget != null && _emitter.emitterID != null){
					
					if(emitterName == _emitter.emitterID){
						// The object is activated before Play, since an inactive object's particle
						// system does not simulate.
						_emitter.emitterTarget.SetActive(true);
						
						if(!_emitter.emitterTarget.particleSystem.isPlaying)
							_emitter.emitterTarget.particleSystem.Play();
						break;
					}
					
				}
			}
		}
	}

	public void ActivateObject (string objectName) {
		
		// Both sides are lower-cased, so "Door" matches an object named "door"; a null objectName
		// throws here.
		string lookFor = objectName.ToLower();

		foreach (GameObject currentObj in objects) {
				
			if(currentObj.name.ToLower() == lookFor){
				currentObj.SetActive(true);
				break;
			}
		}
	}

	public void DeActivateObject (string objectName) {
		
		// Same case-insensitive first match as ActivateObject, but the object is set inactive.
		string lookFor = objectName.ToLower();
		
		foreach (GameObject currentObj in objects) {
			
			if(currentObj.name.ToLower() == lookFor){
				currentObj.SetActive(false);
				break;
			}
		}
	}

}
