using UnityEngine;

/// <summary>
/// A setting that EnableConfigurable switches on or off.
/// </summary>
public class Configurable : MonoBehaviour
{
	public bool isConfigOn;
}
