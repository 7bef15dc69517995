using UnityEngine;

/// <summary>
/// Holds debris prefabs and buffer sizes, matched by index.
/// </summary>
public class DebrisPool : MonoBehaviour 
{
	public DebrisCollector[] debrisPrefabs;
	public int[] bufferSize;
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
