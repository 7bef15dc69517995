using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A path of waypoints for the ship that carries it (with its collider): each waypoint the ship
/// reaches is consumed and dropped from the path.
/// </summary>
public class ShipPath : MonoBehaviour
{
	public List<ShipWaypoint> waypoints = new List<ShipWaypoint> ();

	void Start ()
	{
		foreach (ShipWaypoint w in waypoints)
		{
			w.SetOwnerPath (this);
		}
	}

	public void ClearWaypoint (ShipWaypoint waypoint)
	{
		waypoints.Remove (waypoint);
	}
}
