/*
 * A settings panel that links two sliders to the sound manager's music and effects volumes,
 * restores purchases, and wipes all progress before reloading the first scene. Slider handlers are
 * added in OnEnable and removed in OnDisable, while the reset handler is removed in OnHide.
 */
using UnityEngine;

public class SettingsWindow : WindowBehaviour
{
	public GameObject							resetProgress;
	public UISlider								musicVolumeSlider;
	public UISlider								sfxVolumeSlider;
	public UIButton								showControlConfig;
	public UIButton								redeemPurchaces;
	
	public Popup								resetProgressPopup;
	
	private void OnEnable()
	{
		if(resetProgress)
			UIEventListener.Get(resetProgress).onClick			+= OnResetProgress;
		
		if(redeemPurchaces)
			UIEventListener.Get(redeemPurchaces.gameObject).onClick					+= ResetInApps;
		
		if(musicVolumeSlider)
		{
			EventDelegate.Add(musicVolumeSlider.onChange, OnMusicVolumeChange);
			musicVolumeSlider.value					= SingletonMonoBehaviour<SoundManager>.singleton.musicVolume / 1.0f;
		}
		
		if(sfxVolumeSlider)
		{
			EventDelegate.Add(sfxVolumeSlider.onChange, OnSFXVolumeChange);
			sfxVolumeSlider.value					= SingletonMonoBehaviour<SoundManager>.singleton.sfxVolume / 1.0f;
		}
	}
	
	private void OnDisable()
	{
		if(musicVolumeSlider)
			EventDelegate.Remove(musicVolumeSlider.onChange, OnMusicVolumeChange);
		
		if(sfxVolumeSlider)
			EventDelegate.Remove(sfxVolumeSlider.onChange, OnSFXVolumeChange);
	}
	
	private void ResetInApps(GameObject go)
	{
		OnePF.OpenIAB.restoreTransactions();
	}
	
	public override void OnHide()
	{
		if(resetProgress)
			UIEventListener.Get(resetProgress).onClick			-= OnResetProgress;
	}
	
	// The problem is that as an onClick event is triggered, the window closes, still executing the rest of the code before deactivating the 
	// window because the animations are triggered at the end of the frame
	public void HidePanel() 
	{
		TweenPosition position							= GetComponent<TweenPosition>(); 
		// Only a position tween playing in reverse deactivates the panel. GetComponent must find a
		// TweenPosition, or this line throws.
		if(position.direction == AnimationOrTween.Direction.Reverse)
			gameObject.SetActive(false);
	}
		
	
	private void OnResetProgress(GameObject go)
	{
		// Progress is cleared before its manager is destroyed. Destroy takes effect only at the
		// end of the frame, so the objects stay usable until the scene at build index 0 loads.
		ProgressManager.singleton.ClearAllProgress();
		Destroy(SessionManager.Instance.PlayerShip.gameObject);

		// A UIRoot must exist in the scene, because a null result throws on the next line.
		UIRoot uiRoot 						= FindObjectOfType(typeof(UIRoot)) as UIRoot;
		Destroy(uiRoot.gameObject);		
		
		Destroy(ProgressManager.singleton.gameObject);
		
		Application.LoadLevel(0);
	}
	
	public void OnMusicVolumeChange()
	{
		SingletonMonoBehaviour<SoundManager>.singleton.ChangeMusicVolume(musicVolumeSlider.value / 1.0f);
	}
	
	public void OnSFXVolumeChange()
	{
		Debug.Log("SFX Volume " + sfxVolumeSlider.value);
		SingletonMonoBehaviour<SoundManager>.singleton.ChangeSFXVolume(sfxVolumeSlider.value / 1.0f);
	}
	
	private void ShowConfigWindow(GameObject go)
	{
		NGUIManager.singleton.ShowWindow("HUD", true);
	}
}
