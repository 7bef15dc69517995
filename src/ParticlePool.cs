using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pools particle effects by the name of their prefab; GetParticle hands them out in turn.
/// </summary>
public class ParticlePool : MonoBehaviour
{
	public static ParticlePool Instance;

	private Dictionary<string, List<ParticlePlayer>> pool = new Dictionary<string, List<ParticlePlayer>> ();

	void Awake ()
	{
		Instance = this;
	}

	/// <summary>
	/// A name already pooled is left as it is, so every projectile may register its hit effect.
	/// </summary>
	public void AddParticlePlayer (string name, ParticlePlayer prefab, int count)
	{
		if (prefab == null || pool.ContainsKey (name))
			return;

		List<ParticlePlayer> list = new List<ParticlePlayer> ();
		for (int i = 0; i < count; ++i)
		{
			ParticlePlayer p = Instantiate (prefab) as ParticlePlayer;
			p.CachedTransform.parent = transform;
			p.CachedGameObject.SetActive (false);
			list.Add (p);
		}
		pool[name] = list;
	}

	/// <summary>
	/// The particle of that name used longest ago; null when none is pooled.
	/// </summary>
	public ParticlePlayer GetParticle (string name)
	{
		List<ParticlePlayer> list;
		if (!pool.TryGetValue (name, out list))
			return null;

		list.RemoveAll (p => p == null);
		if (list.Count == 0)
			return null;

		ParticlePlayer particle = list[0];
		list.RemoveAt (0);
		list.Add (particle);
		return particle;
	}
}
