// Stands in for NGUI's UICamera: the enabled one is UICamera.current, and its Camera is currentCamera. The host plays
// the touches: it sets currentTouch.pos and currentTouchID, then sends OnPress/OnDrag/OnClick to the touched object.
// Raycast finds the box collider of the interface (the UICamera's topmost parent and everything under it) under a
// screen point.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
	}

	public static UICamera current;
	public static Camera currentCamera;
	public static MouseOrTouch currentTouch = new MouseOrTouch();
	public static int currentTouchID = -1;
	public static RaycastHit lastHit;

	public bool allowMultiTouch = true;

	void OnEnable()
	{
		current = this;
		currentCamera = GetComponent<Camera>();
	}

	void OnDisable()
	{
		if (current == this)
		{
			current = null;
			currentCamera = null;
		}
	}

	/// <summary>Whether an enabled box collider of the interface lies under the screen point; the nearest one (lowest
	/// z) goes to lastHit.</summary>
	public static bool Raycast(Vector3 inPos)
	{
		lastHit = new RaycastHit();
		if (current == null)
			return false;
		Vector3 p = currentCamera != null ? currentCamera.ScreenToWorldPoint(inPos) : inPos;
		Transform root = current.transform;
		while (root.parent != null)
			root = root.parent;
		BoxCollider best = null;
		float bestZ = 0f;
		foreach (BoxCollider box in root.GetComponentsInChildren<BoxCollider>())
		{
			Vector3 c, half;
			float radius;
			box.Shape(out c, out half, out radius);
			if (box.enabled && System.Math.Abs(p.x - c.x) <= half.x && System.Math.Abs(p.y - c.y) <= half.y && (best == null || c.z < bestZ))
			{
				best = box;
				bestZ = c.z;
			}
		}
		if (best == null)
			return false;
		lastHit.collider = best;
		return true;
	}
}
