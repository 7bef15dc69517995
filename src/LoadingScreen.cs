/*
 * A loading screen window that slides in during a level load and waits for a tap once
 * LevelLoaded(true) is called. The tap slides it back out, shows the HUD and moves the session to
 * WarmUp. Hide runs when that slide finishes.
 */
using UnityEngine;

public class LoadingScreen : WindowBehaviour
{
	public GameObject pushToPlayIndicator;
	private TweenActivator activator;
	private TweenPosition tweenPosition;
	private bool levelLoaded = false;
	private EventDelegate tweenDelegate;
	private BoxCollider boxCollider;
	bool isTweenFinished = true;
	void Start()
	{
		this.activator = GetComponent<TweenActivator>();
		tweenPosition = this.GetComponent<TweenPosition>();
		// Bound by method name, so renaming Hide breaks the finish callback.
		tweenDelegate = new EventDelegate(this, "Hide");

		boxCollider = GetComponent<BoxCollider> ();
		levelLoaded = false;
	}

	void OnEnable()
	{
		if(boxCollider == null)
		{
			boxCollider = GetComponent<BoxCollider>();
		}
		// Every enable starts with taps blocked until LevelLoaded(true) is called.
		boxCollider.enabled = false;
		pushToPlayIndicator.SetActive (false);
	}

	void OnClick()
	{
		if(levelLoaded && SessionManager.Instance != null && isTweenFinished)
		{
			// Blocks repeated taps while the exit slide is still running.
			isTweenFinished = false;
			tweenPosition.Play(false);
			NGUIManager.singleton.ShowWindow("HUD",true);
			SessionManager.Instance.CurrentSessionState = SessionManager.GameState.WarmUp;
			tweenPosition.AddOnFinished(tweenDelegate);
		}
	}
	// called by OnFinished Event listener
	public void Hide()
	{
		isTweenFinished = true;
		Show(false);
		// Removed again so that later plays of the same tween, such as the slide-in on restart, do
		// not hide the screen.
		tweenPosition.RemoveOnFinished(tweenDelegate);
	}
	public void LevelLoaded(bool b)
	{
		this.levelLoaded = b;
		if(b)
		{
			boxCollider.enabled = true;
			pushToPlayIndicator.SetActive (true);
		}
	}
}
