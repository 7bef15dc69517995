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
	/// A plain setter: choosing an item does not notify PartSelectionWindow or raise an event.
	/// </summary>
	public GameObject CurrentSelectedItem
	{
		get
		{
			return currentItemSelected;
		}
		set
		{
			currentItemSelected = value;
		}	
	}
}
