/*
 * On start, plays soundID and parents the returned instance to attachSoundToThis at zero local
 * offset, so it follows that transform; nothing happens if no transform is assigned.
 */
using UnityEngine;

public class AudioTriggerAttachTranform : MonoBehaviour {
	
	public Transform attachSoundToThis;
	public string soundID;
	private Sound soundInstance;
	
	void Start () {
		
		if(attachSoundToThis ){
			
			if(soundInstance == null){
				soundInstance = SoundManager.singleton.Play(soundID);
			}
			
			if(soundInstance){
				soundInstance.transform.parent = attachSoundToThis;
				soundInstance.transform.localPosition = Vector3.zero;
				
				if(!soundInstance.audio.isPlaying){
					soundInstance.Play();
				}
			}
			
		}
	}
}
