using System.Collections;
using UnityEngine;

/// <summary>
/// Slides a part away and destroys it; the end delegate runs a later frame, so it may be attached
/// after StartRemove.
/// </summary>
public class PartRemoveAndDestroy : MonoBehaviour
{
	public delegate void OnPartMoveEnded(PartRemoveAndDestroy partToRemove);
	public float animationTime = 0.5f;
	public OnPartMoveEnded OnPartMoveEndedDelegate;
	private Transform _transform;
	
	void Awake()
	{
		_transform = transform;
	}
	
	public void StartRemove(Vector3 from, Vector3 to)
	{
		StartCoroutine(Remove(from, to));
	}
	
	/// <summary>
	/// Ends the slide where it is: the delegate runs and this component goes, the part stays.
	/// </summary>
	public void StopRemove()
	{
		if (OnPartMoveEndedDelegate != null)
		{
			OnPartMoveEndedDelegate(this);
		}
		
		StopAllCoroutines();
		Destroy(this);
	}
	
	IEnumerator Remove(Vector3 from, Vector3 to)
	{
		float lerpTime = 0f;
		while (lerpTime < 1f)
		{
			yield return null;
			lerpTime += Time.deltaTime / animationTime;
			_transform.position = MathS.Vector3Lerp(from, to, lerpTime);
		}
		
		if (OnPartMoveEndedDelegate != null)
		{
			OnPartMoveEndedDelegate(this);
		}
		
		Destroy(gameObject);
	}
}
