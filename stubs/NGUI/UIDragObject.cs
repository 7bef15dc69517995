// Stands in for NGUI's UIDragObject; the game only derives from it, so it drags nothing.
using UnityEngine;

public class UIDragObject : MonoBehaviour
{
}
