using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The hangar shop: one list per faction, with the items of each category and their prices. The
/// prices and descriptions are in shopTable; the item prefabs (the art) come from the scene in
/// itemPrefabs and are matched by name.
/// </summary>
public class ShopManager : SingletonMonoBehaviour<ShopManager>
{
	public enum CurrencyID
	{
		IGC = 0,
		SPACE_BUCK
	}
	
	/// <summary>
	/// An amount of one currency: a price, or a balance held in the bank.
	/// </summary>
	[Serializable]
	public class Currency
	{
		public CurrencyID	id;
		public ulong		bank;
		
		public Currency( CurrencyID id, ulong bank )
		{
			this.id = id;
			this.bank = bank;
		}
	}
	
	[Serializable]
	public class ShopList
	{
		[Serializable]
		public class ShopItem
		{
			[Serializable]
			public class Item
			{
				// [0] is the buy price, [1..4] the prices of upgrade levels 1 to 4
				public Currency[]	prizesPerUpgrade;
				public GameObject	item;
				public string		desc;
			}
			
			public Inventory.ITEM_TYPE	itemType;
			public List<Item>			items = new List<Item>();
		}
		
		public MissionFaction		faction;
		public List<ShopItem>		shopItems = new List<ShopItem>();
	}
	
	// category | prefab name | description | currency | buy price, then the prices of upgrade levels 1 to 4
	static readonly string[] shopTable = {
		"HULL|Hull_Scout|A light hull that turns fast.|SPACE_BUCK|0|300|600|1200|2400",
		"HULL|Hull_Raider|A balanced hull with room for heavier guns.|SPACE_BUCK|1500|500|1000|2000|4000",
		"HULL|Hull_Bastion|A heavy hull that shrugs off hits.|IGC|60|20|40|80|160",
		"BUILDABLE_DEFENCE|Turret|A turret that guards the colony.|SPACE_BUCK|800|400|800|1600|3200",
		"BUILDABLE_DEFENCE|Mine|A mine that blows up what comes near.|SPACE_BUCK|500|250|500|1000|2000"
	};
	
	public GameObject[]		itemPrefabs;
	public List<ShopList>	shopLists = new List<ShopList>();
	
	protected override void Awake ()
	{
		base.Awake();
		if ( singleton == this )
		{
			BuildShopLists();
		}
	}
	
	/// <summary>
	/// Builds the list from shopTable once; the player ship may ask for it before this Awake.
	/// </summary>
	void BuildShopLists()
	{
		if ( shopLists.Count > 0 )
		{
			return;
		}
		
		ShopList shopList = new ShopList();
		foreach ( string row in shopTable )
		{
			string[] values = row.Split( '|' );
			GameObject prefab = FindPrefab( values[1] );
			// rows without art in this scene are left out
			if ( prefab == null )
			{
				continue;
			}
			
			ShopList.ShopItem.Item item = new ShopList.ShopItem.Item();
			item.item = prefab;
			item.desc = values[2];
			CurrencyID currency = (CurrencyID)Enum.Parse( typeof(CurrencyID), values[3] );
			item.prizesPerUpgrade = new Currency[values.Length - 4];
			for ( int i = 0; i < item.prizesPerUpgrade.Length; i++ )
			{
				item.prizesPerUpgrade[i] = new Currency( currency, ulong.Parse( values[4 + i] ) );
			}
			
			Inventory.ITEM_TYPE type = (Inventory.ITEM_TYPE)Enum.Parse( typeof(Inventory.ITEM_TYPE), values[0] );
			ShopList.ShopItem category = shopList.shopItems.Find( c => c.itemType == type );
			if ( category == null )
			{
				category = new ShopList.ShopItem();
				category.itemType = type;
				shopList.shopItems.Add( category );
			}
			category.items.Add( item );
		}
		shopLists.Add( shopList );
	}
	
	GameObject FindPrefab( string prefabName )
	{
		if ( itemPrefabs != null )
		{
			foreach ( GameObject prefab in itemPrefabs )
			{
				if ( prefab != null && prefab.name == prefabName )
				{
					return prefab;
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// The shop entry of that faction, category and prefab name, or null.
	/// </summary>
	public ShopList.ShopItem.Item GetItemFromGategory( MissionFaction faction, Inventory.ITEM_TYPE type, string itemName )
	{
		foreach ( ShopList shopList in shopLists )
		{
			if ( shopList.faction == faction )
			{
				ShopList.ShopItem.Item item = FindItem( shopList, type, itemName );
				if ( item != null )
				{
					return item;
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// The shop entry of that category and prefab name in any faction's list, or null.
	/// </summary>
	public ShopList.ShopItem.Item FindItem( Inventory.ITEM_TYPE type, string itemName )
	{
		BuildShopLists();
		foreach ( ShopList shopList in shopLists )
		{
			ShopList.ShopItem.Item item = FindItem( shopList, type, itemName );
			if ( item != null )
			{
				return item;
			}
		}
		return null;
	}
	
	static ShopList.ShopItem.Item FindItem( ShopList shopList, Inventory.ITEM_TYPE type, string itemName )
	{
		foreach ( ShopList.ShopItem category in shopList.shopItems )
		{
			if ( category.itemType == type )
			{
				foreach ( ShopList.ShopItem.Item item in category.items )
				{
					if ( item.item != null && item.item.name == itemName )
					{
						return item;
					}
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// Gives the player one of every shop item not owned yet.
	/// </summary>
	public void AddAllProductsToPlayer( Inventory inventory )
	{
		foreach ( ShopList shopList in shopLists )
		{
			foreach ( ShopList.ShopItem category in shopList.shopItems )
			{
				foreach ( ShopList.ShopItem.Item item in category.items )
				{
					if ( inventory.GetItem( category.itemType, item.item.name ) == null )
					{
						inventory.AddItem( category.itemType, item.item );
					}
				}
			}
		}
	}
	
	/// <summary>
	/// The items of one category in a faction's list, in shop order.
	/// </summary>
	public List<ShopList.ShopItem.Item> GetCategory( MissionFaction faction, Inventory.ITEM_TYPE type )
	{
		foreach ( ShopList shopList in shopLists )
		{
			foreach ( ShopList.ShopItem category in shopList.shopItems )
			{
				if ( shopList.faction == faction && category.itemType == type )
				{
					return category.items;
				}
			}
		}
		return new List<ShopList.ShopItem.Item>();
	}
}
