using UnityEngine;

/// <summary>
/// A debris piece prefab as the DebrisPool lists it.
/// </summary>
public class DebrisCollector : MonoBehaviour
{
}
