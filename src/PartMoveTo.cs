/*
 * Slides this object's transform from a start to an end position over animationTime seconds in a
 * coroutine, then calls the end delegate and removes this component; StopMoving ends the move
 * early the same way.
 */
using System.Collections;
using UnityEngine;

public class PartMoveTo : MonoBehaviour
{
	public delegate void OnMoveToEnded(PartMoveTo partToMove);
	/// <summary>
	/// At 0 the per-frame step is infinite, so the move ends after one frame.
	/// </summary>
	public float animationTime = 0.25f;
	public OnMoveToEnded OnMoveToEndedDelegate;
	private Vector3 vStartPosition;
	private Vector3 vEndPosition;
	private Transform _transform;
	
	void Awake()
	{
		_transform = transform;
	}
	
	public void StartMoving(Vector3 startPosition, Vector3 endPosition)
	{
		vStartPosition = startPosition;
		vEndPosition = endPosition;
		StartCoroutine(MoveTo());
	}
	
	public void StopMoving()
	{
		if (OnMoveToEndedDelegate != null)
		{
			OnMoveToEndedDelegate(this);
		}
		
		StopAllCoroutines();
		// Destroy(this) removes only this component, so the object stays where it stopped.
		Destroy(this);
	}
	
	IEnumerator MoveTo()
	{
		float lerpTime = 0f;
		while (lerpTime < 1f)
		{
			// Each frame adds deltaTime / animationTime, so the slide takes animationTime seconds.
			lerpTime += Time.deltaTime / animationTime;
			_transform.position = MathS.Vector3Lerp(vStartPosition, vEndPosition, lerpTime);
			yield return null;
		}
		
		if (OnMoveToEndedDelegate != null)
		{
			OnMoveToEndedDelegate(this);
		}
		
		Destroy(this);
	}
}
