/*
 * Line-drawn bolt that, on every physics step, stretches its LineRenderer from its parent's
 * position to the end point last passed to SetEndPosition. While it has no parent it skips drawing
 * and picks up the parent on a later step.
 */
using UnityEngine;

public class TeslaProjectile : ProjectileBase
{

	Vector3 vEndPosition;
	Vector2 vStartPosition;

	LineRenderer teslaLine;
	Transform parentTransform;

	protected override void OnStart()
	{
		teslaLine = GetComponent<LineRenderer>();
		parentTransform = transform.parent;

	}

	protected override void FixedUpdate()
	{
		if (parentTransform != null)
		{
			teslaLine.SetPosition(0,parentTransform.position);
			teslaLine.SetPosition(1, vEndPosition);
		}
		else
		{
			parentTransform = transform.parent;
		}
	}

	public void SetEndPosition(Vector3 _vEndPosition)
	{
		vEndPosition = _vEndPosition;
	}
}
