/*
 * Pulses its scale tween forward and then back each time StartTween is called. Calls made during a
 * pulse are ignored, and the flag clears when the backward play finishes.
 */
using UnityEngine;

public class MultiplierElement : MonoBehaviour {
	private TweenScale tweenScale;
	public UILabel label;
	public UISprite progressSlider;
	bool isTweenStarted;

	// Use this for initialization
	void Awake () {
		this.tweenScale = GetComponent<TweenScale>();
		// Disabled so the element stays still until the first pulse.
		tweenScale.enabled = false;
	}
	
	void OnTweenFinished (UITweener tweener) {
		

		if(isTweenStarted && tweener.direction == AnimationOrTween.Direction.Forward)
		{
			tweener.Play (false);
		}else
		{
			isTweenStarted = false;
		}
	}

	public void StartTween()
	{
		if(!isTweenStarted)
		{
			isTweenStarted = true;
			tweenScale.Play(true);
		}
	}
}
