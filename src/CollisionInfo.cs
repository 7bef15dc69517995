/*
 * Marks a collider with the DestroyableObject that receives hits made through it.
 */
using UnityEngine;

public class CollisionInfo : MonoBehaviour 
{
	public DestroyableObject targetObject;
	public Collider targetCollider;

	public Transform _cachedTransform;
}
