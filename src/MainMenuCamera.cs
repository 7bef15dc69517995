using UnityEngine;

/// <summary>
/// The menu camera: moves to the point the menu looks at, one of targetPoints (in TargetPoint
/// order).
/// </summary>
public class MainMenuCamera : MonoBehaviour
{
	public enum TargetPoint
	{
		HANGAR,
		PART_SELECTION,
		MAP
	}

	public static MainMenuCamera Instance;

	public Transform[] targetPoints;
	public float speed = 4f;

	private Transform _cachedTransform;
	private Transform currentTarget;

	void Awake ()
	{
		Instance = this;
		_cachedTransform = transform;
	}

	public void SetTargetPoint (TargetPoint point)
	{
		currentTarget = targetPoints[(int)point];
	}

	void Update ()
	{
		if (currentTarget != null)
		{
			float t = Time.deltaTime * speed;
			_cachedTransform.position = Vector3.Lerp (_cachedTransform.position, currentTarget.position, t);
			_cachedTransform.rotation = Quaternion.Slerp (_cachedTransform.rotation, currentTarget.rotation, t);
		}
	}
}
