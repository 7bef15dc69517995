using UnityEngine;
using System.Collections;

/// <summary>
/// A particle effect that plays its particle systems each time it is turned on and turns itself
/// off after lifeTime seconds, ready to be used again.
/// </summary>
public class ParticlePlayer : MonoBehaviour
{
	public float lifeTime = 2f;

	private Transform _cachedTransform;
	private GameObject _cachedGameObject;

	public Transform CachedTransform { get { if (_cachedTransform == null) _cachedTransform = transform; return _cachedTransform; } }
	public GameObject CachedGameObject { get { if (_cachedGameObject == null) _cachedGameObject = gameObject; return _cachedGameObject; } }

	void OnEnable ()
	{
		Play ();
	}

	public void Play ()
	{
		foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem> ())
		{
			ps.Play ();
		}
		StopAllCoroutines ();
		StartCoroutine (TurnOff ());
	}

	IEnumerator TurnOff ()
	{
		yield return new WaitForSeconds (lifeTime);
		CachedGameObject.SetActive (false);
	}
}
