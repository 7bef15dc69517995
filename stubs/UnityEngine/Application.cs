// Stand-in for the Unity engine: Application (levels), Time, PlayerPrefs, Screen and Debug.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		internal static int level = -1;
		internal static AsyncOperation pendingAsync;

		public static int loadedLevel { get { return level; } }

		public static string loadedLevelName { get { return level >= 0 && level < Host.levels.Count ? Host.levels[level].Key : ""; } }

		public static bool isLoadingLevel { get { return pendingAsync != null; } }

		public static bool isPlaying { get { return true; } }

		/// <summary>
		/// Fixed at local-network reachability in this stub, unlike Unity, which reports the
		/// device's actual connection and can give NotReachable.
		/// </summary>
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		// A licence check: the stand-in holds no licence.
		public static bool HasProLicense ()
		{
			return false;
		}

		// The level is loaded at the end of the frame.
		public static void LoadLevel (int index)
		{
			if (index < 0 || index >= Host.levels.Count)
				Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
			else
				Host.pendingLevel = index;
		}

		public static void LoadLevel (string name)
		{
			LoadLevel(Host.levels.FindIndex(l => l.Key == name));
		}

		public static AsyncOperation LoadLevelAsync (int index)
		{
			LoadLevel(index);
			var op = new AsyncOperation();
			if (Host.pendingLevel == index)
				pendingAsync = op;
			else
				op.isDone = true;
			return op;
		}

		public static AsyncOperation LoadLevelAsync (string name)
		{
			return LoadLevelAsync(Host.levels.FindIndex(l => l.Key == name));
		}
	}

	public static class Time
	{
		internal static bool inFixedUpdate;

		public static float deltaTime { get { return inFixedUpdate ? Host.FixedStep : Host.RealDeltaTime * timeScale; } }

		public static float time { get { return (float)(inFixedUpdate ? Host.fixedTime : Host.time); } }

		public static float timeScale { get; set; } = 1;
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values are held in memory only and are gone after Host.Reset or a restart, unlike Unity,
		/// which saves PlayerPrefs between sessions.
		/// </summary>
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt (string key)
		{
			object v;
			return values.TryGetValue(key, out v) && v is int ? (int)v : 0;
		}

		public static void SetInt (string key, int value)
		{
			values[key] = value;
		}

		public static bool HasKey (string key)
		{
			return values.ContainsKey(key);
		}

		public static float GetFloat (string key, float defaultValue)
		{
			object v;
			return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static void SetFloat (string key, float value)
		{
			values[key] = value;
		}

		public static string GetString (string key)
		{
			object v;
			return values.TryGetValue(key, out v) && v is string ? (string)v : "";
		}

		public static void SetString (string key, string value)
		{
			values[key] = value;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// The stub reports a fixed 960 by 640 screen, unlike Unity, which gives the size of the
		/// actual window or display.
		/// </summary>
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
	}

	public static class Debug
	{
		internal static readonly List<string> errors = new List<string>();

		public static void Log (object message)
		{
			Console.Error.WriteLine(message);
		}

		public static void LogError (object message)
		{
			errors.Add(message.ToString());
			Console.Error.WriteLine("Error: " + message);
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		/// <summary>
		/// The bounds are ignored in this stub, unlike Unity, whose RangeAttribute keeps them as
		/// min and max fields.
		/// </summary>
		public RangeAttribute (float min, float max)
		{
		}
	}

	// Serializes a private field: Instantiate copies it to the clone.
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}
}
