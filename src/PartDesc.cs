using UnityEngine;

/// <summary>
/// Empty component; it has no fields and no behaviour.
/// </summary>
public class PartDesc : MonoBehaviour {

	void Start () {
	}

	// Update is called once per frame
	void Update () 
	{
	
	}
}
