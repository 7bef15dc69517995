using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A hangar shop window for one part category: a button per shop item in the ItemSelection, the
/// bank, cost and buy-button labels, PartInfoWindow's labels, and buying or upgrading the shown part
/// with the buy button.
/// </summary>
public class PartSelectionWindow : MonoBehaviour
{
	public Inventory.ITEM_TYPE	partCategory;
	public MissionFaction		faction;
	public ItemSelection		itemSelection;
	public UIButton				buttonTemplate;
	public UIButton				buyButton;
	public UILabel				buyButtonLabel;
	public UILabel				costLabel;
	public UILabel				igcLabel;
	public UILabel				bucksLabel;
	public PartInfoWindow		partInfoWindow;
	public float				showClickThreshold = 0.5f;
	
	protected GameObject		ownedItem;
	protected GameObject		currentItemToShow;
	protected bool				savingAllowed;
	protected float				showClickTimer;
	protected Transform			selectedPartSlot;
	
	protected MissionFaction CurrentFaction
	{
		get { return faction; }
	}
	
	protected virtual void OnEnable ()
	{
		savingAllowed = true;
		if ( buyButton )
		{
			UIEventListener.Get( buyButton.gameObject ).onClick -= BuyOrUpgrade;
			UIEventListener.Get( buyButton.gameObject ).onClick += BuyOrUpgrade;
		}
		StartCoroutine( CreateButtons() );
	}
	
	protected virtual void OnDisable ()
	{
		savingAllowed = false;
		ClearButtons();
	}
	
	void Update ()
	{
		// the click debounce of ShowItem
		if ( showClickTimer > 0 )
		{
			showClickTimer -= Time.deltaTime;
		}
	}
	
	/// <summary>
	/// Waits for the player ship, then adds a button per shop item of the category.
	/// </summary>
	IEnumerator CreateButtons()
	{
		while ( SessionManager.Instance == null || SessionManager.Instance.PlayerShip == null )
		{
			yield return null;
		}
		
		PlayerShip playerShip = SessionManager.Instance.PlayerShip;
		if ( partCategory == Inventory.ITEM_TYPE.HULL )
		{
			selectedPartSlot = playerShip.partSlots.hullSlot;
		}
		UpdateBankLabels();
		ClearButtons();
		
		foreach ( ShopManager.ShopList.ShopItem.Item item in SingletonMonoBehaviour<ShopManager>.singleton.GetCategory( CurrentFaction, partCategory ) )
		{
			Inventory.InventoryItem.InventoryInfo info = playerShip.GetInventory().GetItem( partCategory, item.item.name );
			itemSelection.CreateItemButtons( buttonTemplate, "Icon_" + item.item.name, item.item.name, info != null ? info.currentLevel : 0 );
			// the new button is the grid's last child
			Transform grid = itemSelection.itemsGrid.transform;
			UIEventListener.Get( grid.GetChild( grid.childCount - 1 ).gameObject ).onClick += ShowItem;
		}
	}
	
	/// <summary>
	/// Shows the price and description of the pressed item.
	/// </summary>
	public virtual void ShowItem( GameObject partButton )
	{
		ShopManager.ShopList.ShopItem.Item shopItem = SingletonMonoBehaviour<ShopManager>.singleton.GetItemFromGategory( CurrentFaction, partCategory, partButton.name );
		Inventory.InventoryItem.InventoryInfo info = SessionManager.Instance.PlayerShip.GetInventory().GetItem( partCategory, partButton.name );
		
		UpdatePriceAndLevel( shopItem, info );
		UpdateBuyButton( info != null );
	}
	
	// the cost of the next level (the last once at the top) and the level owned
	void UpdatePriceAndLevel( ShopManager.ShopList.ShopItem.Item shopItem, Inventory.InventoryItem.InventoryInfo info )
	{
		UpdatePartCostLabel( shopItem.prizesPerUpgrade[info != null ? Mathf.Min( info.currentLevel + 1, shopItem.prizesPerUpgrade.Length - 1 ) : 0] );
		UpdateDescLabels( shopItem.item.name, shopItem.desc, info != null ? info.currentLevel.ToString() : "1" );
	}
	
	/// <summary>
	/// Buys the shown part when it is not owned, else upgrades it one level; nothing happens when
	/// the bank holds too little or the part is at its top level.
	/// </summary>
	void BuyOrUpgrade( GameObject go )
	{
		GameObject part = currentItemToShow != null ? currentItemToShow : ownedItem;
		if ( part == null )
		{
			return;
		}
		
		PlayerShip playerShip = SessionManager.Instance.PlayerShip;
		Inventory inventory = playerShip.GetInventory();
		ShopManager.ShopList.ShopItem.Item shopItem = SingletonMonoBehaviour<ShopManager>.singleton.GetItemFromGategory( CurrentFaction, partCategory, part.name );
		Inventory.InventoryItem.InventoryInfo info = inventory.GetItem( partCategory, part.name );
		int priceIndex = info != null ? info.currentLevel + 1 : 0;
		if ( priceIndex >= shopItem.prizesPerUpgrade.Length )
		{
			return;
		}
		
		ShopManager.Currency price = shopItem.prizesPerUpgrade[priceIndex];
		ShopManager.Currency bank = ProgressManager.singleton.GetCurrency( price.id );
		if ( bank.bank < price.bank )
		{
			return;
		}
		bank.bank -= price.bank;
		
		if ( info == null )
		{
			inventory.AddItem( partCategory, shopItem.item );
			BuyWasSuccessfull( shopItem );
		}
		else
		{
			info.currentLevel++;
			UpgradeInfo upgradeInfo = part.GetComponent<UpgradeInfo>();
			if ( upgradeInfo )
			{
				upgradeInfo.currentLevel = info.currentLevel;
			}
			
			UpdatePriceAndLevel( shopItem, info );
			StartCoroutine( UpdateInfoLabels( upgradeInfo, info.currentLevel, true ) );
			UpgradeWasSuccesfull( price );
		}
		
		if ( savingAllowed )
		{
			ProgressManager.singleton.Save();
			playerShip.Save();
		}
	}
	
	protected virtual void BuyWasSuccessfull( ShopManager.ShopList.ShopItem.Item shopItem )
	{
		UpdateBankLabels();
		UpdatePartCostLabel( shopItem.prizesPerUpgrade[1] );
		UpdateBuyButton( true );
	}
	
	protected virtual void UpgradeWasSuccesfull( ShopManager.Currency currency )
	{
		UpdateBankLabels();
	}
	
	protected void UpdateBankLabels()
	{
		SetText( igcLabel, ProgressManager.singleton.GetCurrency( ShopManager.CurrencyID.IGC ).bank.ToString() );
		SetText( bucksLabel, ProgressManager.singleton.GetCurrency( ShopManager.CurrencyID.SPACE_BUCK ).bank.ToString() );
	}
	
	protected void UpdatePartCostLabel( ShopManager.Currency currency )
	{
		SetText( costLabel, currency.bank.ToString() );
	}
	
	/// <summary>
	/// An owned part is upgraded, any other is bought.
	/// </summary>
	protected void UpdateBuyButton( bool owned )
	{
		SetText( buyButtonLabel, owned ? "UPGRADE" : "BUY" );
	}
	
	protected void UpdateDescLabels( string partName, string desc, string level )
	{
		if ( partInfoWindow )
		{
			SetText( partInfoWindow.PartName, partName );
			SetText( partInfoWindow.partDesc, desc );
			SetText( partInfoWindow.partLevelHeader, "LEVEL " + level );
		}
	}
	
	/// <summary>
	/// Writes the values of the part's level and, for an owned part, those of its next level.
	/// </summary>
	protected IEnumerator UpdateInfoLabels( UpgradeInfo info, int level, bool owned )
	{
		if ( partInfoWindow )
		{
			SetText( partInfoWindow.partCurrentStatsValues, DescribeLevel( info, level ) );
			SetText( partInfoWindow.partLevelValues, owned ? DescribeLevel( info, level + 1 ) : string.Empty );
		}
		yield break;
	}
	
	static string DescribeLevel( UpgradeInfo info, int level )
	{
		string text = string.Empty;
		if ( info != null && info.upgrades != null && level < info.upgrades.Length )
		{
			foreach ( UpgradeInfo.Upgrade.UpgradeValue value in info.upgrades[level].values )
			{
				text += value.valueName + ": " + value.upgradeValue + "\n";
			}
		}
		return text;
	}
	
	static void SetText( UILabel label, string text )
	{
		if ( label != null )
		{
			label.text = text;
		}
	}
	
	protected void ClearButtons()
	{
		if ( itemSelection )
		{
			itemSelection.ClearButtons();
		}
	}
}
