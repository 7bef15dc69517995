// Stands in for NGUI's UIToggle: a check box holding whether it is checked.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	public bool value;
}
