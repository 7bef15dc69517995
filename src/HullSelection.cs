/*
 * Hull page of the part-selection window: it previews a hull picked by button name, animates the
 * fitted hull out and the preview in, and on purchase makes the preview the ship's hull. ShowItem
 * looks the name up in the shop and in the player's inventory. An inventory hull is created under
 * hullSlot and a shop hull is left unparented, and ShowNewHull, run once the outgoing part
 * finishes moving, uses that parent to choose its entrance. The main weapon travels too: its
 * holder rides on the outgoing hull, then the weapon moves onto the incoming hull's attach point.
 * TryToCancelPart undoes all of this on enable, disable, pause and quit.
 */
using UnityEngine;
using System.Collections;

public class HullSelection : PartSelectionWindow 
{
	// the hull's attach point for the weapon
	private Transform attachWeapon = null;
	
	/// <summary>
	/// Turns the preview into the fitted hull: the old hull is destroyed, the preview goes under
	/// hullSlot, and its attach point becomes mainWeaponSlot.
	/// </summary>
	protected override void BuyWasSuccessfull (ShopManager.ShopList.ShopItem.Item shopItem)
	{
		PlayerShip playerShip = SessionManager.Instance.PlayerShip;
		// destroy the old part
		if ( ownedItem )
		{
			Destroy( ownedItem );
		}
		
		// actually buy the part
		currentItemToShow.transform.parent = playerShip.partSlots.hullSlot;
		// Sent with 1 here and with 0 when a shop hull is first previewed; parts without
		// ChangeMaterialTo ignore it.
		currentItemToShow.BroadcastMessage("ChangeMaterialTo", 1, SendMessageOptions.DontRequireReceiver);
		
		playerShip.partSlots.mainWeaponSlot = currentItemToShow.GetComponent<Hull>().weaponHolder.transform.GetChild(0);
		// The new hull's weapon holder, the parent of attachWeapon, is moved under the ship's
		// mainWeaponHolder.
		attachWeapon.parent.parent = playerShip.mainWeaponHolder.transform;
		
		
		ownedItem = currentItemToShow;
		
		// reset current to null
		currentItemToShow = null;
		
		// update bank labels
		UpdateBankLabels();
		
		// update the part cost
	
		UpdatePartCostLabel( shopItem.prizesPerUpgrade[1] );
		
		UpdateBuyButton(true);
		
		// currentItemToShow is already null at this point, so the coroutine only runs
		// PlayerShip.UpdateSlots at the end of the frame.
		StartCoroutine( WaitForFrameUpdate() );
		
		// Level 0 with owned set to true describes a hull that has just been bought.
		StartCoroutine( UpdateInfoLabels( ownedItem.GetComponent<UpgradeInfo>(), 0, true) );
	}
	
	protected override void UpgradeWasSuccesfull (ShopManager.Currency currency)
	{
		base.UpgradeWasSuccesfull (currency);
	}
	
	/// <summary>
	/// Waits for the end of the frame, when objects passed to Destroy earlier in the frame are
	/// gone. If a preview is still pending, it installs it the way BuyWasSuccessfull does, then
	/// lets the ship update its slots.
	/// </summary>
	IEnumerator WaitForFrameUpdate()
	{
		yield return new WaitForEndOfFrame();
		
		PlayerShip playerShip = SessionManager.Instance.PlayerShip;
		if ( currentItemToShow != null )
		{
			currentItemToShow.transform.parent = playerShip.partSlots.hullSlot;			
			Hull h = currentItemToShow.GetComponent<Hull>();
		
			// A hull without a weapon holder keeps the previous mainWeaponSlot.
			if ( h && h.weaponHolder && h.weaponHolder.transform )
			{
				playerShip.partSlots.mainWeaponSlot = h.weaponHolder.transform.GetChild(0);		
			}			
			attachWeapon.parent.parent = playerShip.mainWeaponHolder.transform;

			ownedItem = currentItemToShow;
			currentItemToShow = null;
		}
		
		SessionManager.Instance.PlayerShip.UpdateSlots();
	}
	
	protected override void OnEnable ()
	{
		// Parts left over from the last visit are restored or removed before base.OnEnable runs.
		TryToCancelPart();
		base.OnEnable ();
	}
	
	protected override void OnDisable ()
	{
		// On close, saving is stopped, the item buttons are removed and the ship's parts are put
		// back.
		savingAllowed = false;
	
		ClearButtons();
		TryToCancelPart();
	}
	
	void OnApplicationPause( bool pauseStatus )
	{
		// Pausing or quitting also puts the parts back, so an unbought preview is not left on the
		// ship.
		TryToCancelPart();
	}
	
	void OnApplicationQuit()
	{
		TryToCancelPart();
	}
	
	/// <summary>
	/// Undoes a preview in three steps. The fitted hull stops moving away and snaps back to its
	/// slot. The main weapon returns from the previewed hull to mainWeaponSlot. The preview is
	/// destroyed only when it is not in the inventory.
	/// </summary>
	void TryToCancelPart()
	{
		// destroy on the ost current hull
		if ( ownedItem != null )
		{
			PartMoveTo moveToComp =  ownedItem.GetComponent<PartMoveTo>();
			Destroy( moveToComp );
			
			// A zero local position puts the hull back at its parent slot's origin.
			ownedItem.transform.localPosition = Vector3.zero;
		}
		
		if ( attachWeapon && attachWeapon.childCount > 0 )
		{
			Transform weapon = attachWeapon.GetChild(0);
			PlayerShip playerShip = SessionManager.Instance.PlayerShip;
			
			if ( playerShip.partSlots.mainWeaponSlot != null  && playerShip.partSlots.mainWeaponSlot.parent != null )
			{
				// The weapon holder was lent to the outgoing hull; it goes back under
				// mainWeaponHolder before the weapon is placed in mainWeaponSlot.
				playerShip.partSlots.mainWeaponSlot.parent.parent = playerShip.mainWeaponHolder.transform;
			}

			weapon.parent = playerShip.partSlots.mainWeaponSlot;
			weapon.localPosition = Vector3.zero;
			weapon.localRotation = Quaternion.identity;
		}
		
		if ( currentItemToShow != null )
		{
			// now destroy the current item to show
			PlayerShip playerShip = SessionManager.Instance.PlayerShip;
			// The lookup is by name, which is why previews copy the prefab's name; inventory hulls
			// are kept.
			Inventory.InventoryItem.InventoryInfo inventoryItem = playerShip.GetInventory().GetItem( partCategory, currentItemToShow.name );
			
			if ( inventoryItem == null )
			{
				Destroy( currentItemToShow );
			}		
		}
	}
	
	/// <summary>
	/// Previews the hull whose shop entry and inventory entry share partButton's name. A click is
	/// ignored while showClickTimer is above zero, and each accepted click resets it to
	/// showClickThreshold. There are three cases: the fitted hull itself, a hull the player owns,
	/// and a hull only in the shop.
	/// </summary>
	public override void ShowItem (GameObject partButton)
	{
		if ( showClickTimer > 0 )
		{
			return;
		}
		
		showClickTimer = showClickThreshold;
		
		PlayerShip playerShip = SessionManager.Instance.PlayerShip;
		
		Inventory inventory = playerShip.GetInventory();
		
		if ( selectedPartSlot != null )
		{
			// get the owned item
			if ( selectedPartSlot.childCount != 0 )
			{
				// The first child of the selected slot is taken as the hull currently fitted.
				ownedItem = selectedPartSlot.GetChild(0).gameObject;
			}

			// get the shopitem and the item that is in our possesion
			ShopManager.ShopList.ShopItem.Item shopItem = SingletonMonoBehaviour<ShopManager>.singleton.GetItemFromGategory( CurrentFaction,
				partCategory, 
				partButton.name );
			// This is null when the player has not bought the hull, and the shop-only branch below
			// depends on that.
			Inventory.InventoryItem.InventoryInfo inventoryItem = inventory.GetItem(partCategory, partButton.name);
			
			// cost
			ShopManager.Currency cost = shopItem.prizesPerUpgrade[0];
			
			// update the info labels
			UpgradeInfo upgradeInfo = null; 
			
			// check if the current item is the one we are selecting by checking the name
			if ( ownedItem != null && ownedItem.name.CompareTo(partButton.name) == 0)
			{
				// get the move to component component
				PartMoveTo moveToend = ownedItem.GetComponent<PartMoveTo>();
				// Clicking the fitted hull again halts its move-away and any move into the slot,
				// and unhooks their callbacks so ShowNewHull and UpdateSlots do not fire.
				if ( moveToend != null )
				{
					// remove delegate
					moveToend.OnMoveToEndedDelegate -= PartOnMove;
					// remove it all
					moveToend.StopMoving();
				}
				
				PartMoveToParent moveToParentEnd = ownedItem.GetComponent<PartMoveToParent>();
				if ( moveToParentEnd != null )
				{
					// remove delegate
					moveToParentEnd.OnMoveToParentEndedDelegate -= UpdateSlots;
					// remove it all
					moveToParentEnd.StopMoving();
				}				
				
				TryToCancelPart();
				
				// the next upgrade
				int level = inventoryItem.currentLevel;
				
				// Levels above 4 are clamped to 4 and priced at 4, levels below 4 are priced one
				// level up, and level 4 stays at 4; for example, level 2 shows
				// prizesPerUpgrade[3].
				if ( inventoryItem.currentLevel > 4 )
				{
					level = inventoryItem.currentLevel = 4;
				}
				else if ( inventoryItem.currentLevel < 4 )
				{
					level = inventoryItem.currentLevel + 1;
				}

				cost = shopItem.prizesPerUpgrade[level];
				// update the costs
				UpdatePartCostLabel( cost );
				
				// update infos
				UpdateDescLabels( shopItem.item.name, 
					shopItem.desc, 
					inventoryItem != null ? inventoryItem.currentLevel.ToString() : "1");
					
				StopCoroutine("UpdateInfoLabels");
				upgradeInfo = inventoryItem != null ? inventoryItem.item.GetComponent<UpgradeInfo>() : shopItem.item.GetComponent<UpgradeInfo>();
				StartCoroutine( UpdateInfoLabels( upgradeInfo, 
					inventoryItem != null ? inventoryItem.currentLevel : 0, 
					inventoryItem != null ? true : false ) );
				
				UpdateBuyButton( true );
				// The fitted hull is already in place, so nothing is moved.
				return;
			}
			
			// disable the buy button until its parent is recalculated
			buyButton.collider.enabled = false;
			
			// else we need to clear the current item from screen 
			if ( inventoryItem != null )
			{
				// This also stops a pending WaitForFrameUpdate before a new preview replaces
				// currentItemToShow.
				StopAllCoroutines();
				// destroy the old item
				if ( ownedItem != null )
				{				
					if ( playerShip.partSlots.mainWeaponSlot )
					{
						// The weapon holder is handed to the outgoing hull, so the weapon leaves
						// with it until ShowNewHull moves the weapon onto the new hull.
						playerShip.partSlots.mainWeaponSlot.parent.parent = ownedItem.transform;
					}
					
					// remove any components
					PartMoveTo moveToend = ownedItem.GetComponent<PartMoveTo>();
					if ( moveToend != null  )
					{
						moveToend.OnMoveToEndedDelegate -= PartOnMove;
						moveToend.StopMoving();
					}
					
					PartMoveToParent moveToParentend = ownedItem.GetComponent<PartMoveToParent>();
					if ( moveToParentend != null )
					{
						moveToParentend.OnMoveToParentEndedDelegate -= UpdateSlots;
						moveToParentend.StopMoving();
					}
					
					// now move away
					PartRemoveAndDestroy removeAndDestroy = ownedItem.AddComponent<PartRemoveAndDestroy>();
					// Once unparented, the old hull flies to a point 10 units in front of the slot
					// and is removed; MoveAndDelete then brings the new hull in.
					ownedItem.transform.parent = null;
					removeAndDestroy.OnPartMoveEndedDelegate += MoveAndDelete;
					removeAndDestroy.StartRemove(ownedItem.transform.position, selectedPartSlot.position + selectedPartSlot.forward * 10);
				}
			
				// now if the current item is in player possession destroy, it
				if ( currentItemToShow )
				{
					// remove any components
					PartRemoveAndDestroy removeAndDestroy = currentItemToShow.GetComponent<PartRemoveAndDestroy>();
					if ( removeAndDestroy != null  )
					{
						removeAndDestroy.OnPartMoveEndedDelegate -= MoveAndDelete;
						removeAndDestroy.StopRemove();
					}
					
					// A preview that is already leaving has its earlier removal stopped and
					// unhooked, and a new removal starts from its current position.
					removeAndDestroy = currentItemToShow.AddComponent<PartRemoveAndDestroy>();
					removeAndDestroy.StartRemove( currentItemToShow.transform.position, selectedPartSlot.position + selectedPartSlot.forward * 10 );
					removeAndDestroy.OnPartMoveEndedDelegate += MoveAndDelete;
				}
				
				// instantiate the new one and show the selected one
				currentItemToShow = (GameObject)Instantiate(inventoryItem.item);
				// The clone keeps the prefab's name so name lookups, such as the one in
				// TryToCancelPart, find it.
				currentItemToShow.name = inventoryItem.item.name;
				
				// The preview starts 10 units in front of the slot, the same point the old parts
				// fly to.
				currentItemToShow.transform.position = selectedPartSlot.position + selectedPartSlot.forward * 10;
				currentItemToShow.transform.parent = selectedPartSlot;
				currentItemToShow.transform.localRotation = Quaternion.identity;
				
				// Parenting under hullSlot makes ShowNewHull choose the PartMoveToParent entrance
				// for an owned hull.
				currentItemToShow.transform.parent = playerShip.partSlots.hullSlot;
				
				// The price is one level above the current one when such a price exists; with 5
				// prices and level 4, index 5 is out of range and cost stays prizesPerUpgrade[0].
				if ( inventoryItem.currentLevel + 1 < shopItem.prizesPerUpgrade.Length )
				{
					cost = shopItem.prizesPerUpgrade[inventoryItem.currentLevel + 1];
				}
				
				UpdateBuyButton( true );
			}
			else
			{
				// Shop-only hull: the fitted hull gets a PartMoveTo instead of a removal, so it is
				// kept, and PartOnMove rather than MoveAndDelete triggers ShowNewHull.
				if ( ownedItem != null )
				{
					// remove any components
					PartMoveTo moveToend = ownedItem.GetComponent<PartMoveTo>();
					if ( moveToend != null  )
					{
						// remove delegate
						moveToend.OnMoveToEndedDelegate -= PartOnMove;
						// remove it all
						moveToend.StopMoving();
					}
					
					PartMoveToParent moveToParentend = ownedItem.GetComponent<PartMoveToParent>();
					if ( moveToParentend != null )
					{
						// remove it all
						moveToParentend.StopMoving();
						// remove delegate
						moveToParentend.OnMoveToParentEndedDelegate -= UpdateSlots;
					}
					
					if ( playerShip.partSlots.mainWeaponSlot != null  && playerShip.partSlots.mainWeaponSlot.parent != null )
					{
						playerShip.partSlots.mainWeaponSlot.parent.parent = ownedItem.transform;
					}
				
				
					// now move away
					moveToend = ownedItem.AddComponent<PartMoveTo>();
					moveToend.StartMoving(moveToend.transform.position, selectedPartSlot.position + selectedPartSlot.forward * 10);
					moveToend.OnMoveToEndedDelegate += PartOnMove;
				}
				
				if ( currentItemToShow != null )
				{					
					PartMoveTo moverto =  currentItemToShow.GetComponent<PartMoveTo>();
					// A preview still moving in is stopped, and one already leaving has its
					// removal unhooked; in both cases a new removal is then started.
					if ( moverto )
					{
						moverto.StopMoving();
					}
					else
					{
						// remove any components
						PartRemoveAndDestroy removeAndDestroy = currentItemToShow.GetComponent<PartRemoveAndDestroy>();
						if ( removeAndDestroy != null  )
						{
							removeAndDestroy.OnPartMoveEndedDelegate -= MoveAndDelete;
							removeAndDestroy.StopRemove();
						}
					}
					
					PartRemoveAndDestroy remov = currentItemToShow.AddComponent<PartRemoveAndDestroy>();
					remov.OnPartMoveEndedDelegate += MoveAndDelete;
					remov.StartRemove(currentItemToShow.transform.position, selectedPartSlot.position + selectedPartSlot.forward * 10);
				}
				
				// instantiate the new one and show the selected one
				currentItemToShow = (GameObject)Instantiate(shopItem.item);
				currentItemToShow.name = shopItem.item.name;
				
				currentItemToShow.transform.position = selectedPartSlot.position + selectedPartSlot.forward * 10;
				// While the object has no parent, its local rotation equals its world rotation, so
				// it faces the way the slot does.
				currentItemToShow.transform.localRotation = selectedPartSlot.rotation;
				// Material 0 is used for an unbought preview; BuyWasSuccessfull switches the hull
				// to 1.
				currentItemToShow.BroadcastMessage("ChangeMaterialTo", 0, SendMessageOptions.DontRequireReceiver);
				

				// reset the upgrade label
				
				UpdateBuyButton( false );
			}
			
			// update the costs
			UpdatePartCostLabel( cost );
			
			// update infos
			UpdateDescLabels( shopItem.item.name, 
				shopItem.desc, 
				inventoryItem != null ? inventoryItem.currentLevel.ToString() : "1" );
				
			StopCoroutine("UpdateInfoLabels");
			// Owned hulls show their inventory level and prefab data; shop hulls show level 0 with
			// owned set to false.
			upgradeInfo = inventoryItem != null ? inventoryItem.item.GetComponent<UpgradeInfo>() : shopItem.item.GetComponent<UpgradeInfo>();
			StartCoroutine( UpdateInfoLabels( upgradeInfo, 
				inventoryItem != null ? inventoryItem.currentLevel : 0, 
				inventoryItem != null ? true : false ) );
		}
	}
	
	void ShowInventoryHull()
	{
	}
	
	/// <summary>
	/// The callback unhooks itself before ShowNewHull, so a later move on the same component does
	/// not call it again.
	/// </summary>
	void PartOnMove( PartMoveTo partToMove )
	{
		partToMove.OnMoveToEndedDelegate -= PartOnMove;
		ShowNewHull();
	}
	
	/// <summary>
	/// Same as PartOnMove, for a part that is being removed and destroyed.
	/// </summary>
	void MoveAndDelete( PartRemoveAndDestroy p )
	{
		p.OnPartMoveEndedDelegate -= MoveAndDelete;
		ShowNewHull();
	}
	
	/// <summary>
	/// Brings the preview in once the outgoing part has left. First the main weapon moves onto the
	/// preview's attach point. An unparented shop hull then flies to the slot with PartMoveTo and
	/// re-enables buying, while an inventory hull goes in with PartMoveToParent and ends in
	/// UpdateSlots. It does nothing when there is no preview.
	/// </summary>
	void ShowNewHull()
	{
		if ( currentItemToShow == null )
		{
			return;
		}
		
		attachWeapon = currentItemToShow.GetComponent<Hull>().weaponHolder.transform.GetChild(0);	
		PlayerShip playerShip = SessionManager.Instance.PlayerShip;
		
		playerShip.mainWeapon.transform.parent = attachWeapon;
		playerShip.mainWeapon.transform.localPosition = Vector3.zero;
		playerShip.mainWeapon.transform.localRotation = Quaternion.identity;

		if ( currentItemToShow.transform.parent == null )
		{
			PartMoveTo moveTo =  currentItemToShow.GetComponent<PartMoveTo>();
			
			if ( moveTo == null )
			{
				PartMoveTo m = currentItemToShow.AddComponent<PartMoveTo>();
				m.StartMoving(currentItemToShow.transform.position, selectedPartSlot.position);				
				m.OnMoveToEndedDelegate += EnableBuyButton;
			}
			else 
			{
				// A PartMoveTo that is already running is reused, and only the buy-button callback
				// is added to it.
				moveTo.OnMoveToEndedDelegate += EnableBuyButton;
			}
		}
		else 
		{
			PartMoveToParent moveToParent =  currentItemToShow.GetComponent<PartMoveToParent>();
			if ( moveToParent == null )
			{
				PartMoveToParent m = currentItemToShow.AddComponent<PartMoveToParent>();
				m.StartMoving(selectedPartSlot);
				m.OnMoveToParentEndedDelegate += UpdateSlots;
			}
		}
	}
	
	void EnableBuyButton( PartMoveTo partToMove )
	{
		// Re-enables the buy button that ShowItem disabled, once the preview has reached the slot.
		buyButton.collider.enabled = true;
		partToMove.OnMoveToEndedDelegate -= EnableBuyButton;
	}
	
	void UpdateSlots( PartMoveToParent p )
	{
		p.OnMoveToParentEndedDelegate -= UpdateSlots;
		
		// update the slots
		if ( gameObject.activeSelf )
		{
			// Coroutines cannot run on an inactive object, so when the window is hidden the slots
			// are updated at once instead.
			StartCoroutine( WaitForFrameUpdate() );					
		}
		else
		{
			SessionManager.Instance.PlayerShip.UpdateSlots();
		}
		buyButton.collider.enabled = true;
	}
	
	void OnPartRemove()
	{
		
	}
}
