using UnityEngine;

public class ShipWaypoint : MonoBehaviour
{
	ShipPath m_PartOfPath;
	BoxCollider m_Trigger;

	// Use this for initialization
	void Start () 
	{
		m_Trigger = gameObject.AddComponent<BoxCollider>();

		m_Trigger.isTrigger = true;
		m_Trigger.size = Vector3.one;
	}
	
	// Update is called once per frame
	void Update () 
	{	
	}

	// Collision Events

	void OnTriggerEnter(Collider other)
	{
		// Only the owning path's own collider consumes the waypoint; any other collider passing
		// through is ignored, as is everything before SetOwnerPath runs.
		if (m_PartOfPath != null && m_PartOfPath.gameObject == other.collider.gameObject){
			// The path is told before the object is destroyed, so it can drop this waypoint while
			// the reference is still valid.
			m_PartOfPath.ClearWaypoint( this );
			GameObject.Destroy(gameObject);
		}
	}

	public void SetOwnerPath(ShipPath path)
	{
		m_PartOfPath = path;
	}
}
