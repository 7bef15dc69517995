/*
 * Shows one in-app product and buys it on click. The product row comes from the GoogleFu table by
 * storeID. OnEnable marks an owned non-consumable as bought and fills in title, description and
 * price from the store's SKU details. OnClick listens for the next successful purchase before
 * asking the store to buy the row's Google Play ID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProductButton : MonoBehaviour
{
	public OnClickDelegate			OnClickEvent;
	
	// IAP Stuff
	public Configuration.PRODUCTID	appStoreID;
	public GoogleFu.INAPPS.rowIds 	storeID;
	
	public UILabel					priceLabel;
	public UILabel					descLabel;
	public UILabel					titleLabel;
	
	public UISprite					itemBoughtIcon;

	public delegate void 			OnClickDelegate(string productName);
	
	//BLACKBERRY
	private string					productID;
	private int 					bbReqID;
	/// <summary>
	/// This flag is static, so at most one BlackBerry price request is pending across all buttons.
	/// FindPrice shows Loading... while the flag is set and then claims it, and SetPrice clears it.
	/// </summary>
	public static bool				waiting = false;

	/// <summary>
	/// A shared cache of store SKU details that GetSKU fills whenever it is empty. If the store
	/// returns an empty list, the cache is fetched again on the next call.
	/// </summary>
	public static List<OnePF.SkuDetails> skus = new List<OnePF.SkuDetails>();
	
	private void Awake()
	{
	}
	
	private void SetPrice(BlackBerryIAP.PriceEventArgs obj) {
		Debug.Log("Item Price Setting: " + obj.DigitalGoodSKU + ""+ obj.Price);
		GoogleFu.INAPPSRow currentIAP		= GoogleFu.INAPPS.Instance.GetRow(storeID);
		
		if(obj.DigitalGoodSKU.CompareTo(currentIAP._BBID) == 0)
		{
			priceLabel.text			= obj.Price;
		}
		
		waiting							= false;
	}
	
	private IEnumerator FindPrice() {
		
		while (waiting) {
			priceLabel.text							= "Loading...";
			yield return null;
		}
		
		waiting										= true;
		GoogleFu.INAPPSRow inAppRow					= GoogleFu.INAPPS.Instance.GetRow(storeID);
		
		if (inAppRow != null) {
			BlackBerryIAP.GetPrice(inAppRow._BBID);
		}
	}	
	
	private void OnDestroy()
	{
	}
	
	private void OnEnable() {
		if (StoreManager.instance == null) {
			return;
		}
		
		GoogleFu.INAPPSRow inAppRow 			= GoogleFu.INAPPS.Instance.GetRow(storeID);
		List<string> ownedSkus					= StoreManager.instance.InApps.GetAllOwnedSkus();
		
		// Only non-consumables are checked for ownership. The icon and collider are reset first. A
		// matching owned SKU then shows the icon and turns the collider off, so the button stops
		// taking clicks.
		if(!inAppRow._CONSUMAMBLE)
		{
			if(itemBoughtIcon != null)
				itemBoughtIcon.cachedGameObject.SetActive(false);
			
			collider.enabled					= true;
			
			for(int i = 0; i < ownedSkus.Count; i++)
			{
				if(ownedSkus[i].CompareTo(inAppRow._GOOGLEPLAYID) == 0)
				{
					if(itemBoughtIcon != null)
						itemBoughtIcon.cachedGameObject.SetActive(true);
					
					collider.enabled			= false;
					break;
				}
			}
		}

		OnePF.SkuDetails skuDetails		= GetSKU(inAppRow._GOOGLEPLAYID);
		if(skuDetails != null)
			SetInfo(skuDetails.Title, skuDetails.Description, skuDetails.Price);
	}
	
	private OnePF.SkuDetails	GetSKU(string sku)
	{
		if(skus.Count == 0)
			skus			= StoreManager.instance.InApps.GetAllAvailableSkus();
		
		foreach(OnePF.SkuDetails skuDetails in skus)
		{
			if(skuDetails.Sku.CompareTo(sku) == 0)
			{
				return skuDetails;
			}
		}
			
		return null;
	}

	private void ItemBought(string productName)
	{
		// The collider is turned off only when an icon exists. The handler then removes itself, so
		// each subscription made in OnClick fires once.
		if(itemBoughtIcon != null)
		{
			itemBoughtIcon.cachedGameObject.SetActive(true);
			collider.enabled			= false;
		}
		
		StoreManager.instance.OnSuccessfullPurchase -= ItemBought;
	}
	
	
	private void OnDisable() {
		
	}
	
	private void OnClick() {
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			return;
		}

		GoogleFu.INAPPSRow inAppRow 				= GoogleFu.INAPPS.Instance.GetRow(storeID);
		
		StoreManager.instance.OnSuccessfullPurchase	+= ItemBought;
		StoreManager.instance.TryToBuyProduct(inAppRow._GOOGLEPLAYID);
	}

	public string GetProductName
	{
		get { return productID; }
	}
	
	public void SetInfo(string title, string desc, string price)
	{		
		if(priceLabel)
			priceLabel.text								= price;		
		if(descLabel)
			descLabel.text								= desc;
		if(titleLabel)
			titleLabel.text								= title;
	}
}
