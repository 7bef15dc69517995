/*
 * Clears the check mark of a UIToggle on the same object when it starts and each time it is
 * re-enabled; objects without a UIToggle are left alone.
 */
using UnityEngine;

public class HangarSelection : MonoBehaviour
{
    public Inventory.ITEM_TYPE	itemCategory;
	public MainMenuCamera.TargetPoint cameraLookAtPoint;
	
	public PartSelectionWindow	partSelectionWindow;
	private UIToggle 			checkBoxComp = null;
	// Use this for initialization
	void Start () 
	{
		checkBoxComp = GetComponent<UIToggle>();
		if(checkBoxComp != null)
		{
			// turn off the mark at first.
			checkBoxComp.value = false;
		}
	}
	
	void OnEnable()
	{
		// Start is reused here so the mark resets on every enable, not only the first one.
		Start();
	}
	
	void OnActivatePartSelection(bool b)
	{
	}
	
	void OnActivateMap(bool b)
	{
	}
}
