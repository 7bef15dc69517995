// Stand-in for the Unity engine: the host side that plays the engine's part (the frame loop, levels, prefabs, reset).
// The game never calls it; the start (example/) and the tests do.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Tests")]

namespace UnityEngine
{
	public static class Host
	{
		// The fixed step, and the unscaled time of one frame.
		internal const float FixedStep = 0.02f, RealDeltaTime = 1f / 60;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> pendingDestroys = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<KeyValuePair<string, Action>> levels = new List<KeyValuePair<string, Action>>();
		static readonly Dictionary<long, Collider[]> s_Overlaps = new Dictionary<long, Collider[]>();
		static GameObject s_PrefabHolder;
		internal static int frame, pendingLevel = -1, suspend;
		internal static double time, fixedTime;
		internal static bool inEndOfFrame;

		// One frame: real time +1/60 s; Start for scripts woken since the last frame; FixedUpdate steps of 0.02 s of
		// scaled time, each followed by the trigger check; Start again (scripts woken meanwhile), Update, coroutines,
		// LateUpdate, clip time, deferred destroys, end-of-frame coroutines (then their destroys) and a pending level load.
		public static void Frame ()
		{
			frame++;
			time += Time.deltaTime;
			RunStarts();
			while (fixedTime + FixedStep <= time + 1e-6)
			{
				fixedTime += FixedStep;
				Time.inFixedUpdate = true;
				Broadcast("FixedUpdate");
				Time.inFixedUpdate = false;
				CheckTriggers();
			}
			RunStarts();
			Broadcast("Update");
			RunCoroutines(false);
			Broadcast("LateUpdate");
			float dt = Time.deltaTime;
			foreach (GameObject go in objects.ToArray())
				if (go.ActiveInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (!(c is Behaviour) || ((Behaviour)c).enabled)
							c.Tick(dt);
			DestroyPending();
			inEndOfFrame = true;
			RunCoroutines(true);
			inEndOfFrame = false;
			DestroyPending();
			if (pendingLevel >= 0)
				LoadLevelNow(pendingLevel);
		}

		// Deferred destroys run after LateUpdate, before the end-of-frame coroutines (and again after them).
		static void DestroyPending ()
		{
			for (int guard = 0; pendingDestroys.Count > 0 && guard < 100; guard++)
			{
				Object[] list = pendingDestroys.ToArray();
				pendingDestroys.Clear();
				foreach (Object o in list)
					DestroyNow(o);
			}
		}

		// Frames until that much real (unscaled) time has passed.
		public static void Run (float seconds)
		{
			for (int n = (int)Math.Ceiling(seconds * 60 - 1e-3); n > 0; n--)
				Frame();
		}

		// Registers a level builder; its index is its order.
		public static void AddLevel (string name, Action build)
		{
			levels.Add(new KeyValuePair<string, Action>(name, build));
		}

		// A template object under an inactive holder kept across loads: it never wakes; Instantiate gives an active clone.
		public static GameObject Prefab (string name)
		{
			if (!s_PrefabHolder)
				s_PrefabHolder = new GameObject("Prefabs") { activeSelfValue = false, keepOnLoad = true };
			var go = new GameObject(name);
			go.transform.SetParentRaw(s_PrefabHolder.transform);
			return go;
		}

		// Destroys everything and clears levels, PlayerPrefs, logged errors, time, Random, Social and the layer matrix.
		public static void Reset ()
		{
			for (int guard = 0; objects.Count > 0 && guard < 10; guard++)
				foreach (GameObject go in objects.ToArray())
					if (go.transform.parent == null)
						DestroyNow(go);
			objects.Clear();
			pendingDestroys.Clear();
			coroutines.Clear();
			levels.Clear();
			s_Overlaps.Clear();
			Physics.ignored.Clear();
			s_PrefabHolder = null;
			PlayerPrefs.values.Clear();
			Debug.errors.Clear();
			frame = suspend = 0;
			pendingLevel = Application.level = -1;
			Application.pendingAsync = null;
			time = fixedTime = 0;
			Time.timeScale = 1;
			Time.inFixedUpdate = inEndOfFrame = false;
			Random.seed = 0;
			Social.Reset();
		}

		// Brings the scripts of a hierarchy in line with its activity: Awake on first activation, then OnEnable or
		// OnDisable as they become live or not (a script still in its Awake is left to it); deactivation stops coroutines.
		// Held back while a level is built.
		internal static void Refresh (GameObject root)
		{
			if (suspend > 0)
				return;
			foreach (GameObject go in GameObject.Hierarchy(root))
				RefreshOne(go);
		}

		static void RefreshOne (GameObject go)
		{
			foreach (Component c in go.components.ToArray())
			{
				var mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed || mb.waking)
					continue;
				if (!mb.awoken && go.ActiveInHierarchy)
				{
					mb.awoken = mb.waking = true;
					Messages.Call(mb, "Awake");
					mb.waking = false;
				}
				if (mb.IsLive && !mb.live)
				{
					mb.live = true;
					Messages.Call(mb, "OnEnable");
				}
				else if (!mb.IsLive && mb.live)
				{
					mb.live = false;
					Messages.Call(mb, "OnDisable");
				}
				if (!go.ActiveInHierarchy)
					mb.StopAllCoroutines();
			}
		}

		static IEnumerable<MonoBehaviour> LiveScripts ()
		{
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components.ToArray())
				{
					var mb = c as MonoBehaviour;
					if (mb != null && mb.live && mb.IsLive)
						yield return mb;
				}
		}

		static void RunStarts ()
		{
			foreach (MonoBehaviour mb in LiveScripts())
				if (!mb.started)
				{
					mb.started = true;
					Messages.Call(mb, "Start");
				}
		}

		static void Broadcast (string message)
		{
			foreach (MonoBehaviour mb in LiveScripts())
				if (mb.started && mb.IsLive)
					Messages.Call(mb, message);
		}

		static void RunCoroutines (bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (!co.Alive)
					co.done = true;
				else if (endOfFrame ? co.endOfFrame && co.frame <= frame : co.ReadyAfterUpdate)
					co.Step();
			}
			coroutines.RemoveAll(co => co.done);
		}

		// Enter and exit between enabled sphere and box colliders on active objects, where either is a trigger, they
		// do not belong to the same rigidbody and their layers meet.
		static void CheckTriggers ()
		{
			var colliders = new List<Collider>();
			foreach (GameObject go in objects)
				if (go.ActiveInHierarchy)
					foreach (Component c in go.components)
						if (c is Collider && ((Collider)c).enabled)
							colliders.Add((Collider)c);
			int n = colliders.Count;
			var bodies = new Rigidbody[n];
			var centres = new Vector3[n];
			var halves = new Vector3[n];
			var radii = new float[n];
			for (int i = 0; i < n; i++)
			{
				bodies[i] = Body(colliders[i].transform);
				colliders[i].Shape(out centres[i], out halves[i], out radii[i]);
			}
			var now = new Dictionary<long, Collider[]>();
			for (int i = 0; i < n; i++)
				for (int j = i + 1; j < n; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					bool sameBody = bodies[i] != null && ReferenceEquals(bodies[i], bodies[j]);
					if (a.gameObject != b.gameObject && (a.isTrigger || b.isTrigger) && !sameBody
						&& Physics.Meet(a.gameObject.layer, b.gameObject.layer)
						&& Collider.Overlap(centres[i], halves[i], radii[i], centres[j], halves[j], radii[j]))
						now[Key(a, b)] = new[] { a, b };
				}
			var enters = new List<Collider[]>();
			var exits = new List<Collider[]>();
			foreach (KeyValuePair<long, Collider[]> p in now)
				if (!s_Overlaps.ContainsKey(p.Key))
					enters.Add(p.Value);
			foreach (KeyValuePair<long, Collider[]> p in s_Overlaps)
				if (!now.ContainsKey(p.Key) && colliders.Contains(p.Value[0]) && colliders.Contains(p.Value[1]))
					exits.Add(p.Value);
			s_Overlaps.Clear();
			foreach (KeyValuePair<long, Collider[]> p in now)
				s_Overlaps[p.Key] = p.Value;
			foreach (Collider[] pair in enters)
				SendTrigger("OnTriggerEnter", pair[0], pair[1]);
			foreach (Collider[] pair in exits)
				SendTrigger("OnTriggerExit", pair[0], pair[1]);
		}

		// The rigidbody a collider belongs to: the first one up its parent chain. Colliders of one body never meet.
		static Rigidbody Body (Transform t)
		{
			for (; t != null; t = t.parent)
			{
				Rigidbody r = t.GetComponent<Rigidbody>();
				if (r != null)
					return r;
			}
			return null;
		}

		static long Key (Collider a, Collider b)
		{
			return ((long)Math.Min(a.id, b.id) << 32) | (uint)Math.Max(a.id, b.id);
		}

		static void SendTrigger (string message, Collider a, Collider b)
		{
			if (a && a.gameObject.ActiveInHierarchy)
				Messages.Send(a.gameObject, message, b);
			if (b && b.gameObject.ActiveInHierarchy)
				Messages.Send(b.gameObject, message, a);
		}

		// OnDisable then OnDestroy (for scripts that woke), then the object and its children compare equal to null.
		static void DestroyNow (Object o)
		{
			if (o.destroyed)
				return;
			var go = o as GameObject;
			if (go == null)
			{
				var c = (Component)o;
				TearDown(c);
				c.destroyed = true;
				c.gameObject.components.RemoveAll(x => ReferenceEquals(x, c));
				return;
			}
			List<GameObject> all = GameObject.Hierarchy(go);
			foreach (GameObject g in all)
				foreach (Component c in g.components.ToArray())
					TearDown(c);
			go.transform.SetParentRaw(null);
			foreach (GameObject g in all)
			{
				g.destroyed = true;
				foreach (Component c in g.components)
					c.destroyed = true;
			}
			objects.RemoveAll(x => x.destroyed);
		}

		static void TearDown (Component c)
		{
			var mb = c as MonoBehaviour;
			if (mb == null || mb.destroyed)
				return;
			if (mb.live)
			{
				mb.live = false;
				Messages.Call(mb, "OnDisable");
			}
			if (mb.awoken)
				Messages.Call(mb, "OnDestroy");
			mb.StopAllCoroutines();
		}

		// Destroys every object not kept by DontDestroyOnLoad, builds the level, then wakes what it built.
		static void LoadLevelNow (int index)
		{
			pendingLevel = -1;
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.keepOnLoad)
					DestroyNow(go);
			pendingDestroys.RemoveAll(o => o.destroyed);
			Application.level = index;
			suspend++;
			try
			{
				levels[index].Value();
			}
			finally
			{
				suspend--;
			}
			foreach (GameObject go in objects.ToArray())
				RefreshOne(go);
			if (Application.pendingAsync != null)
				Application.pendingAsync.isDone = true;
			Application.pendingAsync = null;
		}
	}
}
