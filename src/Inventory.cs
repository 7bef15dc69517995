using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The parts the player owns, grouped by type and found by prefab name, with their count and
/// upgrade level.
/// </summary>
[Serializable]
public class Inventory
{
	public enum ITEM_TYPE
	{
		HULL = 0,
		BUILDABLE_DEFENCE
	}
	
	[Serializable]
	public class InventoryItem
	{
		[Serializable]
		public class InventoryInfo
		{
			public GameObject	item;
			public int			currentLevel;
			public int			currentCount;
			public int			maxCount;
		}
		
		public ITEM_TYPE			itemType;
		public List<InventoryInfo>	items = new List<InventoryInfo>();
	}
	
	// PlayerPrefs key of the saved inventory
	public const string SAVE_KEY = "Inventory";
	
	public List<InventoryItem> inventoryItems = new List<InventoryItem>();
	
	InventoryItem GetCategory( ITEM_TYPE type, bool create )
	{
		foreach ( InventoryItem category in inventoryItems )
		{
			if ( category.itemType == type )
			{
				return category;
			}
		}
		
		if ( !create )
		{
			return null;
		}
		
		InventoryItem newCategory = new InventoryItem();
		newCategory.itemType = type;
		inventoryItems.Add( newCategory );
		return newCategory;
	}
	
	/// <summary>
	/// The owned item of that type and name, or null when the player does not own it.
	/// </summary>
	public InventoryItem.InventoryInfo GetItem( ITEM_TYPE type, string itemName )
	{
		InventoryItem category = GetCategory( type, false );
		if ( category != null )
		{
			foreach ( InventoryItem.InventoryInfo info in category.items )
			{
				if ( info.item != null && info.item.name == itemName )
				{
					return info;
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// Uses up one of the item; null when it is not owned or none is left.
	/// </summary>
	public InventoryItem.InventoryInfo UseItem( ITEM_TYPE type, string itemName )
	{
		InventoryItem.InventoryInfo info = GetItem( type, itemName );
		if ( info == null || info.currentCount <= 0 )
		{
			return null;
		}
		
		info.currentCount--;
		return info;
	}
	
	/// <summary>
	/// Adds one of the prefab; a new item starts at level 0.
	/// </summary>
	public InventoryItem.InventoryInfo AddItem( ITEM_TYPE type, GameObject prefab )
	{
		InventoryItem.InventoryInfo info = GetItem( type, prefab.name );
		if ( info == null )
		{
			info = new InventoryItem.InventoryInfo();
			info.item = prefab;
			GetCategory( type, true ).items.Add( info );
		}
		
		info.currentCount++;
		info.maxCount = Mathf.Max( info.maxCount, info.currentCount );
		return info;
	}
	
	/// <summary>
	/// Stores every item as "type,name,level,count,max" entries separated by ';'.
	/// </summary>
	public void Save()
	{
		string data = string.Empty;
		foreach ( InventoryItem category in inventoryItems )
		{
			foreach ( InventoryItem.InventoryInfo info in category.items )
			{
				data += (int)category.itemType + "," + info.item.name + "," + info.currentLevel + "," + info.currentCount + "," + info.maxCount + ";";
			}
		}
		PlayerPrefs.SetString( SAVE_KEY, data );
	}
	
	/// <summary>
	/// Replaces the items with the saved ones; prefabs are found among the items held or in the
	/// shop. Nothing changes when nothing was saved.
	/// </summary>
	public void Load()
	{
		string data = PlayerPrefs.GetString( SAVE_KEY );
		if ( data.Length == 0 )
		{
			return;
		}
		
		Inventory held = new Inventory();
		held.inventoryItems = inventoryItems;
		inventoryItems = new List<InventoryItem>();
		foreach ( string entry in data.Split( new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries ) )
		{
			string[] values = entry.Split( ',' );
			ITEM_TYPE type = (ITEM_TYPE)int.Parse( values[0] );
			GameObject prefab = FindPrefab( held, type, values[1] );
			if ( prefab != null )
			{
				InventoryItem.InventoryInfo info = AddItem( type, prefab );
				info.currentLevel = int.Parse( values[2] );
				info.currentCount = int.Parse( values[3] );
				info.maxCount = int.Parse( values[4] );
			}
		}
	}
	
	static GameObject FindPrefab( Inventory held, ITEM_TYPE type, string itemName )
	{
		InventoryItem.InventoryInfo info = held.GetItem( type, itemName );
		if ( info != null )
		{
			return info.item;
		}
		
		ShopManager shop = SingletonMonoBehaviour<ShopManager>.singleton;
		ShopManager.ShopList.ShopItem.Item shopItem = shop != null ? shop.FindItem( type, itemName ) : null;
		return shopItem != null ? shopItem.item : null;
	}
}
