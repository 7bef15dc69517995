// Stands in for NGUI's EventDelegate: a parameterless callback, given as a delegate or as a target and a method name.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	Callback mCallback;

	public EventDelegate(Callback call) { mCallback = call; }

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	/// <summary>Calls the callback; a method given by name is looked up on the target, private ones and bases included.</summary>
	internal void Execute()
	{
		Callback call = mCallback;
		for (System.Type t = mTarget != null ? mTarget.GetType() : null; call == null && t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
			if (m != null)
				call = (Callback)System.Delegate.CreateDelegate(typeof(Callback), mTarget, m);
		}
		if (call != null)
			call();
	}

	/// <summary>Runs every delegate of the list; a delegate may add or remove entries while it runs.</summary>
	internal static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToArray())
			d.Execute();
	}

	public static void Add(List<EventDelegate> list, Callback callback)
	{
		if (!list.Exists(d => d.mCallback == callback))
			list.Add(new EventDelegate(callback));
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		return list.RemoveAll(d => d.mCallback == callback) > 0;
	}
}
