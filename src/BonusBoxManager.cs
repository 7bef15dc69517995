using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pools the bonus boxes: poolSize inactive copies of each prefab, found by the prefab's name. A
/// box is free while it is inactive.
/// </summary>
public class BonusBoxManager : MonoBehaviour
{
	public static BonusBoxManager Instance;

	public BonusBox[] boxPrefabs = new BonusBox[0];
	public int poolSize = 5;

	private List<BonusBox> pool = new List<BonusBox>();

	void Awake ()
	{
		Instance = this;
		foreach (BonusBox prefab in boxPrefabs)
		{
			for (int i = 0; i < poolSize; i++)
			{
				BonusBox box = Instantiate(prefab) as BonusBox;
				box.name = prefab.name;
				box.CachedGameObject.SetActive(false);
				pool.Add(box);
			}
		}
	}

	/// <summary>
	/// An inactive box of that prefab, or null when none is free; the caller activates it.
	/// </summary>
	public BonusBox GetBonusBox (string prefabName)
	{
		foreach (BonusBox box in pool)
		{
			if (box != null && !box.CachedGameObject.activeSelf && box.name == prefabName)
				return box;
		}
		return null;
	}

	/// <summary>
	/// Takes a money box back into the pool.
	/// </summary>
	public void PushMoneyPack (MoneyBonusBox box)
	{
		box.CachedGameObject.SetActive(false);
	}
}
