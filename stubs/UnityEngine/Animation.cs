// Stand-in for the Unity engine: the animator, legacy animations and audio. Nothing moves or sounds; parameters and
// play state are held, and clip time advances with the frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		internal readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		internal float stateTime;      // seconds in the current state; a state lasts one second

		void Set (string name, object value)
		{
			object old;
			if (!parameters.TryGetValue(name, out old) || !old.Equals(value))
				stateTime = 0;
			parameters[name] = value;
		}

		T Get<T> (string name)
		{
			object v;
			return parameters.TryGetValue(name, out v) && v is T ? (T)v : default(T);
		}

		public void SetTrigger (string name)
		{
			stateTime = 0;
		}

		public void SetBool (string name, bool value) { Set(name, value); }
		public bool GetBool (string name) { return Get<bool>(name); }
		public void SetInteger (string name, int value) { Set(name, value); }
		public void SetFloat (string name, float value) { parameters[name] = value; }
		public float GetFloat (string name) { return Get<float>(name); }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layerIndex)
		{
			return new AnimatorStateInfo { normalizedTime = stateTime };
		}

		// One clip plays in every state.
		public AnimationInfo[] GetCurrentAnimationClipState (int layerIndex)
		{
			return new AnimationInfo[1];
		}

		internal override void Tick (float deltaTime)
		{
			stateTime += deltaTime;
		}
	}

	public struct AnimatorStateInfo
	{
		public float normalizedTime { get; internal set; }
	}

	public struct AnimationInfo
	{
	}

	// Legacy animation: clips are made on first use, one second long; Play() plays the default clip "".
	public class Animation : Behaviour
	{
		internal readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s))
					states[name] = s = new AnimationState();
				return s;
			}
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in states.Values)
					if (s.playing)
						return true;
				return false;
			}
		}

		public bool Play (string animation = "")
		{
			if (!gameObject.ActiveInHierarchy)
				return false;
			foreach (AnimationState s in states.Values)
				s.playing = false;
			this[animation].playing = true;
			return true;
		}

		public void Rewind ()
		{
			foreach (AnimationState s in states.Values)
				s.time = 0;
		}

		public void Rewind (string animation)
		{
			this[animation].time = 0;
		}

		internal override void Tick (float deltaTime)
		{
			foreach (AnimationState s in states.Values)
				if (s.playing)
				{
					s.time += deltaTime;
					if (s.time >= s.length)
					{
						s.time = 0;
						s.playing = false;
					}
				}
		}
	}

	public class AnimationState
	{
		internal bool playing;

		public float time { get; set; }

		public float length { get; } = 1;
	}

	// Plays until stopped: no clip ends.
	public class AudioSource : Behaviour
	{
		public float volume = 1;

		public bool isPlaying { get; internal set; }

		public void Play ()
		{
			if (IsLive)
				isPlaying = true;
		}

		public void Stop ()
		{
			isPlaying = false;
		}
	}

	public class AudioClip : Object
	{
	}
}
