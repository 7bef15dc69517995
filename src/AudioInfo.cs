using UnityEngine;

/// <summary>
/// Holds no data or behaviour.
/// </summary>
public class AudioInfo : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
