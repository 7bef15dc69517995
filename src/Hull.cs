using UnityEngine;

/// <summary>
/// A ship hull; child 0 of weaponHolder is the mount of the main weapon.
/// </summary>
public class Hull : MonoBehaviour
{
	public GameObject	weaponHolder;
}
