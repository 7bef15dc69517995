// Stands in for NGUI's PlayTween (plays a tween on click); the game only switches it on and off, so it holds nothing.
using UnityEngine;

public class PlayTween : MonoBehaviour
{
}
