// Stands in for NGUI's NGUITools: activating and destroying objects.
using UnityEngine;

public static class NGUITools
{
	public static void SetActive(GameObject go, bool state)
	{
		if (go != null)
			go.SetActive(state);
	}

	public static void Destroy(Object obj)
	{
		Object.Destroy(obj);
	}
}
