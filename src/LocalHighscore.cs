using UnityEngine;

/// <summary>
/// The high scores kept on this device.
/// </summary>
public class LocalHighscore : MonoBehaviour
{
}
