/*
 * A PartSelectionWindow subclass that declares Awake and six slot, button and buy methods, all
 * with empty bodies.
 */
using UnityEngine;

public class BuildablesSelectionWindow : PartSelectionWindow {

	// Use this for initialization
	void Awake () {
	
	}
	
	void DisableEquipButtons(bool b){}

	void UpdateSlotIcons(){}

	void SuccessfullBuy(ShopManager.Currency currency){}

	void SetSlotOne(GameObject go){}
	
	void SetSloTwo(GameObject go){}
	
	void SetSlotThree(GameObject go){}

}
