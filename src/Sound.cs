using UnityEngine;

/// <summary>
/// One playing voice of the SoundManager: an AudioSource on its own object that can be moved,
/// parented, replayed and stopped.
/// </summary>
public class Sound : MonoBehaviour
{
	private Transform _cachedTransform;

	void Awake ()
	{
		_cachedTransform = transform;
		if (audio == null)
		{
			gameObject.AddComponent<AudioSource> ();
		}
	}

	public void Play ()
	{
		audio.Play ();
	}

	public void Play (Vector3 position)
	{
		_cachedTransform.position = position;
		Play ();
	}

	public void Stop ()
	{
		audio.Stop ();
	}
}
