// Stands in for NGUI's UIButtonOffset (a button's press offset); the game only names the type.
using UnityEngine;

public class UIButtonOffset : MonoBehaviour
{
}
