// Stand-in for the Unity engine (UnityEngine.MonoBehaviour): message lookup by name, lifecycle state and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, waking, live, started;

		public Coroutine StartCoroutine (IEnumerator routine)
		{
			if (!owner.ActiveInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = this, routine = routine };
			Host.coroutines.Add(co);
			co.Step();
			return co;
		}

		// Unity 4 stops only coroutines started by name, and none is: nothing to stop.
		public void StopCoroutine (string methodName)
		{
		}

		public void StopAllCoroutines ()
		{
			foreach (Coroutine co in Host.coroutines)
				if (co.owner == (object)this)
					co.done = true;
		}
	}

	// Unity's messages: found by name on the most-derived type first, any access, walking up the bases one level at
	// a time, so a subclass's private method hides its base's.
	static class Messages
	{
		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> cache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

		static MethodInfo[] Lookup (Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!cache.TryGetValue(type, out byName))
				cache[type] = byName = new Dictionary<string, MethodInfo[]>();
			MethodInfo[] found;
			if (byName.TryGetValue(name, out found))
				return found;
			found = new MethodInfo[0];
			for (Type t = type; t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
			{
				var level = new List<MethodInfo>();
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod)
						level.Add(m);
				if (level.Count > 0)
				{
					found = level.ToArray();
					break;
				}
			}
			return byName[name] = found;
		}

		// With an argument the one-parameter form that takes it comes first, without one the parameterless form.
		static MethodInfo Pick (MethodInfo[] methods, object arg)
		{
			MethodInfo none = null, one = null;
			foreach (MethodInfo m in methods)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0)
					none = m;
				else if (one == null && (arg == null || ps[0].ParameterType.IsInstanceOfType(arg)))
					one = m;
			}
			return arg != null ? one ?? none : none ?? one;
		}

		// Calls the message on one script; true when it has it.
		internal static bool Call (MonoBehaviour target, string name, object arg = null)
		{
			MethodInfo m = Pick(Lookup(target.GetType(), name), arg);
			if (m == null)
				return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try
			{
				var routine = m.Invoke(target, args) as IEnumerator;
				if (routine != null)
					target.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.ToString());
			}
			return true;
		}

		internal static bool Send (GameObject go, string name, object arg)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed && Call((MonoBehaviour)c, name, arg))
					received = true;
			return received;
		}
	}
}
