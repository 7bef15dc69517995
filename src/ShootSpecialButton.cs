/*
 * Lets the player place and fire the ship's special weapon from a UI button. Each frame,
 * UpdateIcon checks the ship. When a special appears, it shows the special's icon, enables the
 * button collider and plays a pickup animation. When the special is gone, it resets the icon.
 * Dragging off the button spawns a copy of the special at the ship and moves it under the finger,
 * and releasing the press activates it and clears the ship's special.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShootSpecialButton : MonoBehaviour {

	public UISprite					iconSprite;
	public UIButton					targetButton;

	public BoxCollider				_collider; 
	private SpecialWeapon			currentSpecial;
	
	private PlayerShip				playerShip;
	
	private UISprite				animationIcon;
	private bool					isAnimationRunning;
	
	private void Awake()
	{
		_collider					= GetComponent<BoxCollider>();
	}
	
	private IEnumerator Start()
	{
		// This runs as Unity's Start and again from each OnEnable. It waits for a UI camera and
		// the ship, and the null check stops a later run from cloning the icon a second time.
		while(UICamera.current == null || SessionManager.Instance.PlayerShip == null)
			yield return null;
		
		playerShip					= SessionManager.Instance.PlayerShip;
		
		if(animationIcon == null)
			animationIcon			= Instantiate(iconSprite) as UISprite;
		
		animationIcon.cachedTransform.parent				= UICamera.current.transform;
		animationIcon.cachedGameObject.SetActive(false);
		animationIcon.transform.localScale					= iconSprite.transform.localScale;
		
		UpdateIcon();
	}

	private void OnDisable()
	{
        // Drops the reference without destroying the spawned special, so the next drag spawns a
        // fresh one.
        currentSpecial = null;
        
		if(animationIcon != null && animationIcon.cachedGameObject != null &&  animationIcon.cachedGameObject.activeSelf)
			animationIcon.cachedGameObject.SetActive(false);
	}
	
	private void OnEnable()
	{
		if(SessionManager.Instance != null && SessionManager.Instance.startingState == SessionManager.GameState.Game_MainMenu)
		{
			return;
		}

		StartCoroutine(Start());
		
		EnableTargetButton(false);
		
		if(animationIcon != null && animationIcon.cachedGameObject != null &&  animationIcon.cachedGameObject.activeSelf)
			animationIcon.cachedGameObject.SetActive(false);
	}
	
	private void SpawnSpecial()
	{
		if(playerShip == null)
			return;
		
		if (currentSpecial == null && playerShip.specialWeapon)
		{
			currentSpecial				= Instantiate(playerShip.specialWeapon, playerShip.CachedTransform.position, Quaternion.identity) as SpecialWeapon;
			if (currentSpecial) {
				// The new special starts in placing mode and remembers which touch spawned it.
				currentSpecial.SetState(Buildable.STATE.PLACING_IN);
				currentSpecial.SetFingerID(UICamera.currentTouchID);
			}
		}
	}
	
	private void EnableTargetButton(bool b)
	{
		if(targetButton != null)
		{	
			_collider.enabled		= b;
			targetButton.defaultColor	= Color.white;
			targetButton.disabledColor	= Color.gray;
		}
	}
	
	private void Update()
	{
		if(playerShip == null && SessionManager.Instance != null)
			playerShip					= SessionManager.Instance.PlayerShip;
		
		UpdateIcon();
	}
	
	protected void OnPress(bool b)
	{
		if(b == true)
			return;
		
		if(SessionManager.Instance != null && playerShip != null && playerShip.specialWeapon != null)
		{
			SessionManager.Instance.DidUseSpecial(true);
			SpawnSpecial();
			// The spawn comes first because it copies playerShip.specialWeapon, which is cleared
			// right after. If a drag already spawned a special, SpawnSpecial keeps that one.
			playerShip.specialWeapon				= null;
			currentSpecial.SetState(Buildable.STATE.ACTIVATED);
			currentSpecial							= null;
			
			UpdateIcon();
		}
	}
	
	public void ShowIcon(bool b)
	{
		if(iconSprite)
			iconSprite.gameObject.SetActive(b);
	}
	
	public void UpdateIcon()
	{
		if(SessionManager.Instance != null && SessionManager.Instance.startingState == SessionManager.GameState.Game_MainMenu)
		{
			return;
		}
		
		// Each branch acts only when targetButton.isEnabled shows the other state. As long as
		// isEnabled follows the collider set in EnableTargetButton, the pickup animation starts
		// once per new special, not every frame.
		if(iconSprite != null && playerShip != null && playerShip.specialWeapon != null && targetButton != null && targetButton.isEnabled == false)
		{
			iconSprite.spriteName			= "Icon_" + playerShip.specialWeapon.name;
			EnableTargetButton(true);
			StartCoroutine(ShowPickupItem());
		}
		else if(iconSprite && playerShip != null && playerShip.specialWeapon == null && targetButton != null && targetButton.isEnabled == true)
		{
			iconSprite.spriteName			= "Icon_Special";
			EnableTargetButton(false);
		}
	}
	
	private IEnumerator ShowPickupItem()
	{
		// Integer division picks the centre pixel. The icon grows from zero to its button size in
		// about 0.15 s, waits 0.5 s, then flies to the button in about 0.25 s. At 60 frames per
		// second, each growth step adds about 0.11.
		Vector2 vScreenCenter				= new Vector2(Screen.width / 2, Screen.height / 2);
		
		if(animationIcon != null)
		{
			animationIcon.transform.position	= UICamera.currentCamera.ScreenToWorldPoint(vScreenCenter);
			animationIcon.spriteName			= iconSprite.spriteName;
			animationIcon.cachedGameObject.SetActive(true);
		}
		else
			yield break;
		
		animationIcon.cachedTransform.localScale = Vector3.zero;

		float lerpPosition		= 0.0f;
		while (lerpPosition < 1.0f) {
			lerpPosition		+= Time.deltaTime / 0.15f;
			animationIcon.cachedTransform.localScale				= MathS.Vector3Lerp(Vector3.zero, iconSprite.cachedTransform.localScale, lerpPosition);
			
			yield return new WaitForEndOfFrame();
		}
		
		lerpPosition				= 0.0f;
		yield return new WaitForSeconds(0.5f);
		
		Vector3 vStartPosition		= animationIcon.cachedTransform.position;
		while (lerpPosition < 1.0f) {
			lerpPosition			+= Time.deltaTime / 0.25f;
			animationIcon.cachedTransform.position					= MathS.Vector3Lerp(vStartPosition, iconSprite.cachedTransform.position, lerpPosition);
			
			yield return new WaitForEndOfFrame();
		}
		
		animationIcon.cachedGameObject.SetActive(false);
		
		yield break;
	}
	
	private void OnDrag(Vector2 delta)
	{
		if(currentSpecial == null)
		{
			// While the finger is still over this button's own collider, nothing spawns. A hit on
			// anything else, or on nothing, spawns the special.
			if(UICamera.Raycast(UICamera.currentTouch.pos) == true)
			{
				if(UICamera.lastHit.collider != _collider)
					SpawnSpecial();
			}
			else
			{
				SpawnSpecial();
			}
		}
		
		if(currentSpecial != null)
		{
			var mainCamera			= SessionManager.Instance.MainCamera;
			// The ship's distance from the camera is used as the screen depth, so the special
			// follows the finger at roughly the ship's distance.
			float distance			= Vector3.Distance(SessionManager.Instance.PlayerShip.CachedTransform.position, mainCamera.transform.position);
			Vector2 newPosition		= UICamera.currentTouch.pos;
			Vector3 targetWorldPos	= SessionManager.Instance.MainCamera.ScreenToWorldPoint(new Vector3(newPosition.x, newPosition.y, distance));

			currentSpecial.CachedTransform.position			= targetWorldPos;
		}
	}
}
