using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sits on the UI root: shows and hides its windows by their object's name and keeps the pool of
/// the windows that are shown.
/// </summary>
public class NGUIManager : SingletonMonoBehaviour<NGUIManager>
{
	private List<WindowBehaviour> activePool = new List<WindowBehaviour>();

	/// <summary>
	/// Shows or hides the window whose object has that name, inactive ones included, and returns
	/// it; null when no window has that name.
	/// </summary>
	public WindowBehaviour ShowWindow (string name, bool show)
	{
		WindowBehaviour window = FindWindow (name);
		if (window != null)
		{
			window.Show (show);
		}
		return window;
	}

	private WindowBehaviour FindWindow (string name)
	{
		foreach (WindowBehaviour w in GetComponentsInChildren<WindowBehaviour> (true))
		{
			if (w.name == name)
				return w;
		}
		// A shown window outside the UI root is found through the pool.
		foreach (WindowBehaviour w in activePool)
		{
			if (w != null && w.name == name)
				return w;
		}
		return null;
	}

	public void CloseAllActiveWindows ()
	{
		// Each hidden window leaves the pool in its OnDisable, so a copy is walked.
		foreach (WindowBehaviour w in activePool.ToArray ())
		{
			if (w != null)
			{
				w.Show (false);
			}
		}
		activePool.RemoveAll (w => w == null);
	}

	public void AddToActivePool (WindowBehaviour window)
	{
		if (!activePool.Contains (window))
		{
			activePool.Add (window);
		}
	}

	public void RemoveFromActivePool (WindowBehaviour window)
	{
		activePool.Remove (window);
	}
}
