using UnityEngine;

/// <summary>
/// A timed object remover; SessionManager declares one and never uses it.
/// </summary>
public class TimedObjectRemover : MonoBehaviour
{
}
