using UnityEngine;

/// <summary>
/// A colony on the planet surface; it registers itself with the session.
/// </summary>
public class Colony : DestroyableObject
{
	void Start ()
	{
		if (SessionManager.Instance != null)
			SessionManager.Instance.AddColony(this);
	}
}
