// Stand-in for the Unity engine: yield instructions and the coroutines run by the frame loop.
using System;
using System.Collections;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal double resumeAt;      // WaitForSeconds: scaled time
		internal int frame;            // null/0: the frame it yielded in; WaitForEndOfFrame: the frame whose end it waits for
		internal bool endOfFrame;
		internal AsyncOperation operation;

		internal bool Alive { get { return !done && owner && owner.gameObject.ActiveInHierarchy; } }

		// Runs the routine to its next yield and records what it waits for.
		internal void Step ()
		{
			try
			{
				if (!routine.MoveNext())
				{
					done = true;
					return;
				}
			}
			catch (Exception e)
			{
				done = true;
				Debug.LogError(e.ToString());
				return;
			}
			object wait = routine.Current;
			endOfFrame = wait is WaitForEndOfFrame;
			operation = wait as AsyncOperation;
			frame = Host.frame + (endOfFrame && Host.inEndOfFrame ? 1 : 0);
			resumeAt = wait is WaitForSeconds ? Host.time + ((WaitForSeconds)wait).seconds : -1;
		}

		// Ready in the coroutine pass after Update.
		internal bool ReadyAfterUpdate
		{
			get
			{
				if (endOfFrame)
					return false;
				if (operation != null)
					return operation.isDone;
				return frame < Host.frame && Host.time >= resumeAt - 1e-6;
			}
		}
	}
}
