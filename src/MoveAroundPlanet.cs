using UnityEngine;

public class MoveAroundPlanet : MonoBehaviour 
{
	public GameObject shipBase;	// Shipbase holding missiles and projectors.

	private void Start()
	{

	}


	private void LateUpdate()
	{
		Planet currentPlanet = SessionManager.Instance.CurrentPlanet;

		if (currentPlanet == null)
		{
			return;
		}

		Vector3 planetCenter = currentPlanet.GetCenter();
		SphereCollider shield = currentPlanet.GetCurrentShield();


		// Places the ship base on the shield surface along this object's up axis. The radius is
		// scaled by the shield's x scale only.
		Vector3 newPos = planetCenter + transform.up * shield.radius * shield.transform.localScale.x;

		shipBase.transform.position = newPos;

	}
}
