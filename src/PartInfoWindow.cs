/*
 * Keeps five label references. Update and Start are empty, and OnShow only calls the base version.
 */
using UnityEngine;

public class PartInfoWindow : WindowBehaviour
{
	public UILabel			partLevelValues;
	public UILabel			partLevelHeader;
	public UILabel			PartName;
	public UILabel			partDesc;
	public UILabel 			partCurrentStatsValues;
	
	void Update ()
	{
	}
	
	public override void OnShow()
	{
		base.OnShow();
	}
	
	void Start () 
	{	
	}
}
