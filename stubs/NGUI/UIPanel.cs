// Stands in for NGUI's UIPanel: a group of widgets; nothing is drawn.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
}
