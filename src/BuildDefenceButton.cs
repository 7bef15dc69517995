/*
 * Drives one defence-build button: once the player ship exists, it finds the ship's buildable in
 * slotID, enables the button if the inventory holds any, and pre-creates up to maxCount inactive
 * turrets at the item's level. Dragging off the button or releasing it takes the first pooled
 * turret, spends an inventory item, places the turret under the touch and starts slow motion;
 * releasing then activates it and cancels slow motion.
 */
using UnityEngine;
using System.Collections;

public class BuildDefenceButton : MonoBehaviour {

	public UILabel countLabel;
	public UISprite background;
	[Range(0, 2)]
	public int slotID;
	
	private Inventory.InventoryItem.InventoryInfo defenceItemInfo;
	private PlayerShip playerShip;
	private Buildable currentTurret;
	private UIButton buttonComp;
	
	private BoxCollider _collider;
	
	private BetterList<Buildable> buildableCache = new BetterList<Buildable>();

	void Awake(){
		_collider 	= GetComponent<BoxCollider>();
		buttonComp	= GetComponent<UIButton>();
	}

	void OnEnable () {
		// The wait restarts on every enable, so the pool is rebuilt each time.
		StartCoroutine(WaitForSessionManager());
	}
	
	// Update is called once per frame
	void Update () {
		UpdateLabel();
	}

	IEnumerator WaitForSessionManager(){
		
		// Polls each frame until the session and player ship exist and no level is loading.
		while(SessionManager.Instance == null || SessionManager.Instance.PlayerShip == null || Application.isLoadingLevel)
			yield return null;
		
		playerShip = SessionManager.Instance.PlayerShip;
		
		if(playerShip.buildables[slotID] == null){
			yield break;
		}
		
		Inventory.InventoryItem.InventoryInfo info = playerShip.GetInventory().GetItem(Inventory.ITEM_TYPE.BUILDABLE_DEFENCE, playerShip.buildables[slotID].name);
		
		if(info == null || info.currentCount == 0){
			buttonComp.isEnabled = false;
			
			if(countLabel != null){
				countLabel.text = string.Empty;
			}
		}else{		

			defenceItemInfo				= info;
			buttonComp.defaultColor		= Color.white;
			buttonComp.isEnabled		= true;
			
			UpdateLabel();
			
			background.spriteName	= "Icon_" + playerShip.buildables[slotID].name;
		}
		
		// The unused turrets of an earlier pool go before a new one is built.
		for(int i = 0; i < buildableCache.size; i++)
			if(buildableCache[i] != null)
				Destroy(buildableCache[i].gameObject);
		buildableCache.Clear();
		// One copy per maxCount, e.g. maxCount 3 gives three inactive turrets; each is renamed to
		// drop the "(Clone)" suffix and set to the inventory level before UpdateStats.
		for(int i = 0; info != null && i < info.maxCount; i++){
			GameObject buildableObj = (GameObject)Instantiate(info.item);
			buildableObj.name = info.item.name;
			UpgradeInfo upgradeInfo = buildableObj.GetComponent<UpgradeInfo>();
			upgradeInfo.currentLevel = info.currentLevel;
			
			Buildable buildableComp = buildableObj.GetComponent<Buildable>();
			buildableComp.UpdateStats();
			buildableObj.SetActive(false);
			
			buildableCache.Add(buildableComp);
		}

	}


	public void UpdateLabel(){
		
		if(defenceItemInfo != null){
			// One "|" per pooled turret, so three left shows "|||"; an empty pool disables the
			// button and shows a single space.
			countLabel.text = string.Empty;
			for(int i = 0; i < buildableCache.size; i++){
				countLabel.text += "|";
			}
			
			if(buildableCache.size == 0){
				buttonComp.isEnabled = false;
				countLabel.text = " ";
			}else{
				if(!buttonComp.isEnabled)
					buttonComp.isEnabled = true;
			}
		}
	}
	
	void OnPress(bool b){	
		if(!b){
			
			if(SessionManager.Instance.CurrentSessionState == SessionManager.GameState.Game_MainMenu)
				return;
			
			SpawnBuildable(slotID);
			SessionManager.Instance.CancelSlowMo();
			
			// Release ends placement: the turret switches to activated and currentTurret is
			// cleared for the next drag.
			if(currentTurret != null){
				currentTurret.SetState(Buildable.STATE.ACTIVATED);
			}
			
			UpdateLabel();
			currentTurret = null;
		}
	}
	
	void OnDrag(Vector2 delta){
		
		if(!buttonComp.isEnabled)
			return;
		
		if(currentTurret == null){
			
			//check which button the touch is on
			if(UICamera.Raycast(UICamera.currentTouch.pos)){
				// Spawns only once the touch has moved off this button's collider, onto another
				// collider or none.
				if(UICamera.lastHit.collider != _collider){
					SpawnBuildable(slotID);
				}
			}else{
				SpawnBuildable(slotID);
			}
		}
	}
	
	void SpawnBuildable(int slotID){

		if(currentTurret != null)
			return;
		
		Vector2 pos = UICamera.currentTouch.pos;
		
		Inventory inv = playerShip.GetInventory();
		
		if(inv != null && defenceItemInfo != null && defenceItemInfo.item != null){
			// The result replaces defenceItemInfo; when it is null no turret is taken and later
			// spawns skip.
			defenceItemInfo = inv.UseItem(Inventory.ITEM_TYPE.BUILDABLE_DEFENCE, defenceItemInfo.item.name);
			
			if(defenceItemInfo != null){
				
				Vector3 startPos = SessionManager.Instance.MainCamera.ScreenToWorldPoint(pos);
				// Takes the first pooled turret and removes it from the pool, which drops one bar
				// from the label.
				currentTurret = buildableCache[0];
				
				currentTurret.CachedGameObject.SetActive(true);
				currentTurret.CachedTransform.position = startPos;
				currentTurret.CachedTransform.rotation = Quaternion.identity;
				
				buildableCache.RemoveAt(0);
				
				if(currentTurret != null){
					currentTurret.SetState(Buildable.STATE.PLACING_IN);
					SessionManager.Instance.AppySlowMotion();
					currentTurret.SetFingerID(UICamera.currentTouchID);
				}
			}
			
		}
		
		
	}
	
	
}
