/*
 * Drag-scrolled strip of item buttons built from a template under itemsGrid. Selection state lives
 * in itemChooserBox: every pick goes through its CurrentSelectedItem, whose setter shows a newly
 * chosen, non-null button in the part-selection window. Buttons are named after their item, and
 * that name is what HullSelection.ShowItem looks items up by. Next, previous, index and name
 * pickers move through the cached buttons in creation order.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemSelection : UIDragObject {
	
	public 		UnityEngine.GameObject 	itemsGrid;
	public 		UnityEngine.GameObject 	itemsSelectionArea;
	public 		ItemChooser				itemChooserBox;
    public      UnityEngine.GameObject  nextItemButton;
    public      UnityEngine.GameObject  prevItemButton;
	
	private 	Transform 				_itemsGridTransform;
	/// <summary>
	/// This reads and writes the chooser's selection, so assigning it can trigger ShowItem.
	/// </summary>
	private 	UnityEngine.GameObject 	currentItemSelected { get { return itemChooserBox.CurrentSelectedItem; } set { itemChooserBox.CurrentSelectedItem = value; } }
	private 	float 					origZ;
	
	public delegate void ItemSelectionChange();
	
	public event ItemSelectionChange OnItemSelectionChange;
	
	List<UnityEngine.GameObject> itemButtonCache   = new List<UnityEngine.GameObject>();
	
	void Start () {
        if ( nextItemButton )
        {
            UIEventListener.Get( nextItemButton ).onClick += SelectNextItem;
        }

        if ( prevItemButton )
        {
            UIEventListener.Get( prevItemButton ).onClick += SelectPrevItem;
        }
		origZ = itemsGrid.transform.position.z;
	}

	// Update is called once per frame
	void Update () {	
	}
	
	public void CreateItemButtons( UIButton buttonTemplate, string iconName, string itemName, int level ) {
		// The selection is cleared first so the next pick counts as a change, even on the same
		// button object.
		currentItemSelected = null;
		
		if ( buttonTemplate != null ) {
			UISprite iconSprite = buttonTemplate.gameObject.GetComponentInChildren<UISprite>();
			// Each clone is created at the grid, then placed at the grid's origin; grid.Reposition
			// below lays the buttons out.
			UIButton button = (UIButton)UnityEngine.Object.Instantiate( buttonTemplate, itemsGrid.transform.position, Quaternion.identity);

			if ( button != null ) {
				// change the parent
				button.transform.parent = itemsGrid.transform;
				button.transform.localPosition = Vector3.zero;

				button.name = itemName;

				// change the look of the sprite
				iconSprite = button.gameObject.GetComponentInChildren<UISprite>();
				if ( iconSprite != null ) {
					if ( iconSprite.atlas.GetSprite( iconName ) != null ) {

						iconSprite.spriteName = iconName;
					}
					else {
						// Icons missing from the atlas fall back to a default sprite.
						iconSprite.spriteName = "Icon_Default";
					}
				}
				
				PartSelectionButton partSelectionButton = button.GetComponent<PartSelectionButton>();
				if ( partSelectionButton ) 
				{
					partSelectionButton.UpdateLevelLabel( level );
				}

				UIEventListener.Get( button.gameObject ).onClick += ItemSelectionPressed;
				
				itemButtonCache.Add( button.gameObject );
			}
		}
		
		// The grid is repositioned after every call, including when no button was made.
		if ( itemsGrid )
		{
			UIGrid grid = itemsGrid.GetComponent<UIGrid>();
			if ( grid )
			{
				grid.Reposition();
			}
		}
	}
	
	public void ClearButtons() {
		
		if ( itemButtonCache.Count > 0 ) {
			foreach( UnityEngine.GameObject item in itemButtonCache ) {
				
				if ( item != null ) {
					UIEventListener.Get( item ).onClick -= ItemSelectionPressed;
					// Detaching takes the button out of itemsGrid's children at once, before it is
					// destroyed.
					item.transform.parent = null;
					NGUITools.Destroy( item.gameObject );
				}
			}
		}
		itemButtonCache.Clear();
	}
	
	public void ItemSelectionPressed( UnityEngine.GameObject go ) {
		itemChooserBox.CurrentSelectedItem = go;
	}
	
	public void SelectNextItem( UnityEngine.GameObject go ) {
		// With no buttons there is nothing to choose.
		if ( itemButtonCache.Count == 0 ) {
			return;
		}
		// IndexOf returns -1 when nothing is selected, which moves the selection to the first
		// button.
		int index = itemButtonCache.IndexOf( currentItemSelected );
		
		// Stops at the last button instead of wrapping.
		if ( index == itemButtonCache.Count - 1) {
			// With 3 buttons, index 2 stays at 2.
			index = itemButtonCache.Count - 1;
		}
		else {
			index++;
		}
		
		itemChooserBox.CurrentSelectedItem = itemButtonCache[index];
	}
	
	public void SetItemAtIndex( int index ) {
		// Indexes at or past Count are ignored.
		if ( index < itemButtonCache.Count  )
		{
			itemChooserBox.CurrentSelectedItem = itemButtonCache[index];
		}
	}
	
	public void SelectItemByName( string name ) {
		// The first button with a matching name wins.
		foreach ( UnityEngine.GameObject go in itemButtonCache ) {
			if ( go.name == name ) {
				itemChooserBox.CurrentSelectedItem = go;
				break;
			}
		}
	}
	
	public void SelectPrevItem( UnityEngine.GameObject go ) {
		if ( itemButtonCache.Count == 0 ) {
			return;
		}
		int index = itemButtonCache.IndexOf( currentItemSelected );
		
		// Nothing selected (-1) and the first button both resolve to index 0, so it does not wrap.
		if ( index <= 0) {
			index = 0;
		}
		else {
			index--;
		}
		
		itemChooserBox.CurrentSelectedItem = itemButtonCache[index];
	}
	
	/// <summary>
	/// Picks the button that lands under the chooser from the selected button's screen offset. The
	/// number of steps is that offset divided by half the collider width, and the direction comes
	/// from the sign of the offset along the chooser's right axis.
	/// </summary>
	public void CalculateNextSelection() {
		
		if ( currentItemSelected == null ) {
			return;
		}
		
		BoxCollider b = currentItemSelected.GetComponent<BoxCollider>();
		
		if ( b != null ) {
			
			// calculate the distance of the item from the selection box
			float objectWidth = b.size.x;
			// width it self
			Vector3 chooserWorldPos = UICamera.currentCamera.WorldToScreenPoint( itemChooserBox.transform.position );
			Vector3 selectedItemWorldPos = UICamera.currentCamera.WorldToScreenPoint( currentItemSelected.transform.position );
			
			Vector3 delta = selectedItemWorldPos - chooserWorldPos;
			// For a zero offset, Normalize leaves a zero vector, the dot product is 0 and
			// itemsToMove is 0, so the selection stays the same.
			delta.Normalize();
			
			float dotToChooser = Vector3.Dot( delta, itemChooserBox.transform.right );
			
			// Example: a width of 100 and a distance of 120 give 120 / 50 = 2.4, which truncates
			// to 2 steps.
			int itemsToMove = (int)(Vector3.Distance( chooserWorldPos, selectedItemWorldPos ) / (objectWidth/2));
			
			int currentIndex = itemButtonCache.IndexOf( currentItemSelected );
			// A button to the chooser's right (positive dot) lowers the index, so index 5 becomes
			// 3.
			currentIndex -= (int)Mathf.Sign(dotToChooser) * itemsToMove;
			
			// The result is clamped to the range 0 to Count - 1.
			if ( currentIndex <= 0)  {
				currentIndex = 0;
			}
			else if ( currentIndex > itemButtonCache.Count - 1 ) {
				currentIndex = itemButtonCache.Count - 1;
			}
			
			itemChooserBox.CurrentSelectedItem = itemButtonCache[currentIndex];
		}		
	}
}
