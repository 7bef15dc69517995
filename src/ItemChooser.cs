using UnityEngine;

public class ItemChooser : MonoBehaviour {
	public PartSelectionWindow 	partSelectionWindow;
	private GameObject currentItemSelected = null;
	
	/// <summary>
	/// These callbacks only log; selection is driven by the CurrentSelectedItem setter.
	/// </summary>
	void OnCollisionEnter( Collision other ) {
		Debug.Log("Entered Collision");
	}

	void OnTriggerEnter( Collider other ) {
		Debug.Log( other + " Entered Trigger" );
	}
	
	void OnTriggerExit( Collider other ) {
		Debug.Log( other.name + "Exited Item Trigger");
	}
	
	/// <summary>
	/// Choosing another item shows it in the PartSelectionWindow, as a click on its button does.
	/// </summary>
	public GameObject CurrentSelectedItem
	{
		get
		{
			return currentItemSelected;
		}
		set
		{
			bool changed = currentItemSelected != value;
			currentItemSelected = value;
			if ( changed && value != null && partSelectionWindow != null )
			{
				partSelectionWindow.ShowItem( value );
			}
		}	
	}
}
