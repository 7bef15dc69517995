// Stands in for NGUI's UIButton: a button is enabled while its collider is, and shows it in its target's colour.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color defaultColor = Color.white;
	public Color disabledColor = Color.gray;

	public bool isEnabled
	{
		get { Collider c = collider; return c != null && c.enabled; }
		set
		{
			Collider c = collider;
			if (c != null)
				c.enabled = value;
			UIWidget w = tweenTarget != null ? tweenTarget.GetComponent<UIWidget>() : null;
			if (w != null)
				w.color = value ? defaultColor : disabledColor;
		}
	}

	void Awake()
	{
		if (tweenTarget == null)
			tweenTarget = gameObject;
	}
}
