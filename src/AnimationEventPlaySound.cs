/*
 * Plays a sound by ID at this object's position: the first call gets an instance from the sound
 * manager, later calls replay that same instance, so the ID only matters the first time;
 * destroying the object stops it.
 */
using UnityEngine;

public class AnimationEventPlaySound : MonoBehaviour {

	public bool removeSoundOnDestroy = false;

	private Sound soundInstance;

	private Transform _cachedTransform;


	void Awake(){
		_cachedTransform = transform;
	}

	public void PlaySound(string audioID){
		if(soundInstance == null){
			soundInstance = SoundManager.singleton.Play(audioID, _cachedTransform.position);
		}else{
			soundInstance.Play(_cachedTransform.position);
		}
	}

	void OnDestroy(){
		if(soundInstance){
			soundInstance.Stop();
		}
	}

}
