// Stands in for NGUI's UITweener: an enabled tween moves its factor between 0 and 1 over duration seconds of real
// (unscaled) time, so it runs while the game is paused. On reaching the end it disables itself, then runs its
// onFinished delegates and sends callWhenFinished(this) to eventReceiver.
using System.Collections.Generic;
using UnityEngine;
using AnimationOrTween;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	public GameObject eventReceiver;
	public string callWhenFinished;

	float mFactor;
	Direction mDirection = Direction.Forward;

	/// <summary>The way the tween last played.</summary>
	public Direction direction { get { return mDirection; } }

	protected abstract void Sample(float factor);

	void Update()
	{
		mFactor += (duration > 0f ? Host.RealDeltaTime / duration : 1f) * (int)mDirection;
		bool finished = mDirection == Direction.Forward ? mFactor >= 1f : mFactor <= 0f;
		if (finished)
			mFactor = mDirection == Direction.Forward ? 1f : 0f;
		Sample(mFactor);
		if (finished)
		{
			enabled = false;
			EventDelegate.Execute(onFinished);
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>Plays forward (true) or backward (false) from where the tween stands; a tween already at the end it
	/// heads for starts again from the other end.</summary>
	public void Play(bool forward)
	{
		mDirection = forward ? Direction.Forward : Direction.Reverse;
		if (forward ? mFactor >= 1f : mFactor <= 0f)
			mFactor = forward ? 0f : 1f;
		enabled = true;
		Sample(mFactor);
	}

	public void PlayForward() { Play(true); }

	/// <summary>Plays the other way.</summary>
	public void Toggle() { Play(mDirection != Direction.Forward); }

	public void AddOnFinished(EventDelegate del)
	{
		if (!onFinished.Contains(del))
			onFinished.Add(del);
	}

	public void RemoveOnFinished(EventDelegate del)
	{
		onFinished.Remove(del);
	}
}
