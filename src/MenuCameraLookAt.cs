/*
 * Clicking this object turns the main menu camera toward its lookAt point.
 */
using UnityEngine;
public class MenuCameraLookAt : MonoBehaviour {
	
	public MainMenuCamera.TargetPoint lookAt;
	
	void OnClick()
	{
		MainMenuCamera.Instance.SetTargetPoint(lookAt);
	}
	
}
