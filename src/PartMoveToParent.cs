using System.Collections;
using UnityEngine;

/// <summary>
/// Slides a part onto a new parent, then makes it the part's parent at zero local position and
/// rotation; the end delegate runs a later frame, so it may be attached after StartMoving.
/// </summary>
public class PartMoveToParent : MonoBehaviour
{
	public delegate void OnMoveToParentEnded(PartMoveToParent partToMove);
	public float animationTime = 0.5f;
	public OnMoveToParentEnded OnMoveToParentEndedDelegate;
	private Transform _transform;
	
	void Awake()
	{
		_transform = transform;
	}
	
	public void StartMoving(Transform targetParent)
	{
		StartCoroutine(MoveTo(targetParent));
	}
	
	public void StopMoving()
	{
		if (OnMoveToParentEndedDelegate != null)
		{
			OnMoveToParentEndedDelegate(this);
		}
		
		StopAllCoroutines();
		Destroy(this);
	}
	
	IEnumerator MoveTo(Transform targetParent)
	{
		Vector3 vStartPosition = _transform.position;
		float lerpTime = 0f;
		while (lerpTime < 1f)
		{
			yield return null;
			lerpTime += Time.deltaTime / animationTime;
			_transform.position = MathS.Vector3Lerp(vStartPosition, targetParent.position, lerpTime);
		}
		
		_transform.parent = targetParent;
		_transform.localPosition = Vector3.zero;
		_transform.localRotation = Quaternion.identity;
		
		if (OnMoveToParentEndedDelegate != null)
		{
			OnMoveToParentEndedDelegate(this);
		}
		
		Destroy(this);
	}
}
