using UnityEngine;

/// <summary>
/// Destroys its object after timeToLive seconds.
/// </summary>
public class TimedObjectRemover : MonoBehaviour
{
	public float timeToLive = 1f;

	void Update ()
	{
		timeToLive -= Time.deltaTime;
		if (timeToLive <= 0f)
		{
			Destroy (gameObject);
		}
	}
}
