using UnityEngine;
using System.Collections;

/// <summary>
/// Hangar screen showing currency balances and nukes.
/// </summary>
public class HangarMenu : WindowBehaviour
{
	public UILabel igcLabel;
	public UILabel bucksLabel;
	public UILabel nukesLabel;
	
	void OnEnable()
	{
		Debug.Log("HangarMenu Enable ");
		igcLabel.text = ProgressManager.singleton.GetCurrency(ShopManager.CurrencyID.IGC).bank.ToString();
		bucksLabel.text = ProgressManager.singleton.GetCurrency(ShopManager.CurrencyID.SPACE_BUCK).bank.ToString();
		// The nuke count is only shown when a player ship already exists.
		if(nukesLabel != null && SessionManager.Instance != null && SessionManager.Instance.PlayerShip != null)
		{
			nukesLabel.text = SessionManager.Instance.PlayerShip.nukeCount.ToString();
		}	

		StartCoroutine (WaitForUICamera ());
	}

	System.Collections.IEnumerator WaitForUICamera ()
	{
		while (UICamera.current == null) {
			yield return 0;
		}
		// The hangar turns multi-touch off, reversing the HUD, once a UI camera is current.
		UICamera.current.allowMultiTouch = false;
	}

	bool isTutorialOn;
	public void TutorialIsOn(bool b)
	{
		Debug.Log("Tutorials Are On: "+b);
		this.isTutorialOn =b;

	}
}
