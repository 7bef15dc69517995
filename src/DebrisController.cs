/*
 * Keeps a single DebrisController: a later instance destroys its own GameObject in Awake. The
 * remaining one has a non-kinematic but fully frozen, gravity-free rigidbody, so forces never move
 * it.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebrisController : MonoBehaviour 
{
	private static DebrisController m_Instance = null;

	public static List<Debris> debrisList = new List<Debris>();

	void Awake () 
	{
		if(m_Instance)
		{
			Destroy(gameObject);
			return;
		}

		m_Instance = this;

		rigidbody.constraints = RigidbodyConstraints.FreezeAll;

		rigidbody.useGravity =false;
		rigidbody.isKinematic = false;
		rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
		rigidbody.collisionDetectionMode = CollisionDetectionMode.Discrete;
	}

	public static DebrisController Instance
	{
		get{ return m_Instance; }
	}
}
