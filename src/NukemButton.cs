/*
 * Drives the nuke button. A click spends one of the ship's nukes, hits every target that the
 * trigger sphere around the current planet has gathered, plays an explosion at the ship and starts
 * a cooldown that refills the button background. Awake keeps the explosion copy and the collector
 * alive across scene loads, and OnDestroy removes them. When the ship is out of nukes, a click
 * opens the nuke store and stops time until that store's exit button restores it.
 */
using UnityEngine;
using System.Collections;

public class NukemButton : MonoBehaviour {
	public UILabel					amountLabel;
	public UISprite					background;
	public float					coolDown 			= 5.0f;
	public TriggerCollector			triggerCollector;
	public ParticlePlayer			explosionEffect;
	public GameObject				nukeStore;
	public GameObject				exitNukeStore;
	
	private Transform				_cachedTransform;
	private GameObject				_cachedGameObject;
	private ParticlePlayer			explosionInstance;
	private float 					cooldownTimer;

	private void Awake()
	{
		_cachedTransform			= transform;
		_cachedGameObject			= gameObject;

		explosionInstance			= Instantiate(explosionEffect) as ParticlePlayer;
		explosionInstance.CachedGameObject.SetActive(false);
		
		DontDestroyOnLoad(explosionInstance.CachedGameObject);
		DontDestroyOnLoad(triggerCollector.gameObject);
	}

	private void OnDestroy()
	{
		// What Awake kept across scene loads goes with this button.
		if(explosionInstance != null)
			Destroy(explosionInstance.CachedGameObject);
		if(triggerCollector != null)
			Destroy(triggerCollector.gameObject);
	}

	private void ExitNukeStore(GameObject go)
	{
		// Undoes the time stop that OnClick sets when it opens the store.
		Time.timeScale		= 1.0f;
	}

    private void OnEnable()
    {
        // In the main menu nothing is hooked up or reset. OnDisable still removes both handlers,
        // and removing a delegate that was never added does nothing.
        if (SessionManager.Instance == null || SessionManager.Instance.startingState == SessionManager.GameState.Game_MainMenu)
        {
            return;
        }

        StartCoroutine(UpdateWaitForPlayer());

		SingletonMonoBehaviour<SoundManager>.singleton.PoolSound("Explosion_Engine_Nuclear");
		
		// Starting the timer at coolDown makes the button usable right after it is enabled.
		cooldownTimer				= coolDown;
		background.fillAmount		= 1.0f;
		
		if(explosionInstance != null)
			explosionInstance.CachedGameObject.SetActive(false);
		
		if(exitNukeStore != null)
			UIEventListener.Get(exitNukeStore).onClick							+= ExitNukeStore;
		if(StoreManager.instance != null)
			StoreManager.instance.OnSuccessfullPurchase						+= BuyWasSuccesfull;
    }

	private void OnDisable()
	{
		if(exitNukeStore != null)
			UIEventListener.Get(exitNukeStore).onClick							-= ExitNukeStore;
		if(StoreManager.instance != null)
			StoreManager.instance.OnSuccessfullPurchase						-= BuyWasSuccesfull;
	}

	private IEnumerator UpdateWaitForPlayer()
	{
		//Hook up the gui to the ship
		while (SessionManager.Instance.PlayerShip == null)
			yield return null;

		amountLabel.text								= SessionManager.Instance.PlayerShip.nukeCount.ToString();

		//Attach the trigger collider to the newly location
		while(SessionManager.Instance.CurrentPlanet == null)
			yield return null;

		Planet		currentPlanet						= SessionManager.Instance.CurrentPlanet;
		triggerCollector.transform.parent				= null;
		triggerCollector.transform.position				= currentPlanet.GetCenter();
		
		// The collector must carry a SphereCollider, or this cast throws. The radius is five times
		// the shield's scaled radius, so a shield radius of 2 on a planet with x scale 1.5 gives
		// 15.
		SphereCollider sphereCollider					= (SphereCollider) triggerCollector.collider;
		sphereCollider.radius							= currentPlanet.GetCurrentShield().radius * currentPlanet._cachedTransform.localScale.x * 5.0f;
		
		triggerCollector.gameObject.SetActive(true);
	}

	private void OnClick()
	{
        if (SessionManager.Instance != null && SessionManager.Instance.startingState == SessionManager.GameState.Game_MainMenu)
        {
            return;
        }

		if(SessionManager.Instance == null || SessionManager.Instance.PlayerShip == null || SessionManager.Instance.PlayerShip.nukeCount <= 0)
		{
			// Only a ship that exists but has no nukes opens the store. With no session or no
			// ship, the click does nothing.
			if(SessionManager.Instance != null && SessionManager.Instance.PlayerShip != null && SessionManager.Instance.PlayerShip.nukeCount <= 0)
			{
				nukeStore.SetActive(true);
				Time.timeScale	= 0.0f;
			}
			
			return;
		}
		
		if(cooldownTimer < coolDown)
			return;

		PlayerShip playerShip							= SessionManager.Instance.PlayerShip;
		Planet planet									= SessionManager.Instance.CurrentPlanet;
		// The sphere is placed again on each use, so it sits on whichever planet is current when
		// the click happens.
		triggerCollector.transform.parent				= null;
		triggerCollector.transform.position				= planet.GetCenter();
		
		SphereCollider sphereCollider					= (SphereCollider) triggerCollector.collider;
		sphereCollider.radius							= planet.GetCurrentShield().radius * planet._cachedTransform.localScale.x * 5.0f;
		
		triggerCollector.gameObject.SetActive(true);
		
		StartCoroutine(CreateAreaEffect());
		
		SessionManager.Instance.PlayerShip.nukeCount--;
		amountLabel.text								= SessionManager.Instance.PlayerShip.nukeCount.ToString();

		SingletonMonoBehaviour<SoundManager>.singleton.PlayPool("Explosion_Engine_Nuclear", SessionManager.Instance.PlayerShip.CachedTransform.position);

		explosionInstance.CachedTransform.position		= playerShip.CachedTransform.position;
		explosionInstance.CachedTransform.rotation		= playerShip.CachedTransform.rotation;
		// Switching the object off before on makes Unity run its enable callbacks again, even when
		// the previous blast is still active.
		explosionInstance.CachedGameObject.SetActive(false);

		explosionInstance.CachedGameObject.SetActive(true);
				
		background.fillAmount							= 0.0f;
		cooldownTimer 									= 0.0f;
		
		StartCoroutine(CoolDown());
	}

	private void BuyWasSuccesfull(string productName)
    {
        if (amountLabel != null && SessionManager.Instance != null && SessionManager.Instance.PlayerShip != null)
        {
            amountLabel.text            = SessionManager.Instance.PlayerShip.nukeCount.ToString();
        }
	}
	
	private IEnumerator CoolDown()
	{
		// deltaTime is scaled, so the refill stops while the store has time stopped. With coolDown
		// 5, 2.5 seconds of play leave the background half filled.
		while(cooldownTimer < coolDown)
		{
			cooldownTimer				+= Time.deltaTime;
			background.fillAmount		= cooldownTimer / coolDown;
			
			yield return null;
		}
	}
	
	/// <summary>
	/// Hits each collected target once, one per frame, dealing its full max health. A destroyed
	/// target leaves the list itself; a survivor stays listed for the next nuke and is passed over.
	/// </summary>
	protected IEnumerator CreateAreaEffect()
	{
		if(triggerCollector != null)
		{
			int launchCount									= triggerCollector.collectedList.Count;
			int hitCount									= 0;
			int index										= 0;
			while(triggerCollector.collectedList.Count > index)
			{
				// A destroyed target leaves a null slot. Removing it without advancing moves the
				// next entry into this index.
				if(triggerCollector.collectedList[index] == null)
				{
					triggerCollector.collectedList.RemoveAt(index);
					continue;
				}
				
				// The size taken before the hit shows whether the target removed itself. If it
				// did, the next entry now sits at index, so index stays put.
				int count										= triggerCollector.collectedList.Count;
				triggerCollector.collectedList[index].CheckCollision(_cachedGameObject, triggerCollector.collectedList[index].GetStats().GetMaxHealth(), triggerCollector.collectedList[index].GetStats().isImmortal);
				hitCount++;
				if(triggerCollector.collectedList.Count == count)
					index++;
				
				// Ends the sweep one call past the size of the list at launch, so targets that
				// enter the sphere while it runs cannot keep it going. With 3 targets at launch,
				// the fourth hit ends it.
				if(hitCount > launchCount)
					yield break;
				
				yield return null;
			}
		}
	}
}
