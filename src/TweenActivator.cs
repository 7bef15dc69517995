/*
 * Slides target between the from and to positions its TweenPosition had at Awake. Each release of
 * activateButton, or a call to StartTween(go, false), flips the direction and plays toward the
 * original end or start. With enableDrag on, dragging the button moves target along followAxis,
 * and the next release carries it to the chosen end. OnTweenStarted fires whenever a play begins,
 * and TweenHasFinished sets the finished flag and raises TweenFinished.
 */
using UnityEngine;

/* 
    Class will control tweening of any object. 
    It is meant as a wrapper to improve TweenPosition and drag 
    features that come with 
*/
public class TweenActivator : MonoBehaviour 
{
	public delegate void OnTweenFinished();
	public event OnTweenFinished TweenFinished;
	
	public delegate void TweenStarted();
	public event TweenStarted OnTweenStarted;
	
    public UIButton activateButton;
    public Vector2 followAxis = Vector2.one;
    public bool enableDrag = false;
    public GameObject target;

    TweenPosition tweenPosition;

    bool bForward = false;
    bool isTweenFinished = true;
    bool hasDragged = false;

    float dragDirection;

    UIEventListener eventListener;

    Vector3 vOriginalStart = Vector3.zero;
    Vector3 vOriginalEnd = Vector3.zero;
    Vector3 vCurrentStart = Vector3.zero;

    void Awake()
    {
        if (activateButton)
        {
            eventListener = UIEventListener.Get(activateButton.gameObject);
        }

        if (eventListener)
        {
            eventListener.onPress += StartTween;

            if (enableDrag)
            {
                eventListener.onDrag += Drag;
            }
        }

        // target must be assigned. Its tween is disabled here so it cannot play before the first
        // release.
        tweenPosition = target.GetComponent<TweenPosition>();

        if (tweenPosition)
        {
            vOriginalStart = tweenPosition.from;
            vOriginalEnd = tweenPosition.to;
            // Here I force tween position not to run on awake.
            tweenPosition.enabled = false;
        }
    }

    void OnDestroy()
    {
		if (eventListener)
		{
            eventListener.onPress -= StartTween;

            if (enableDrag)
            {
                eventListener.onDrag -= Drag;
            }
		}
    }

    void OnEnable()
    {
        // Reset on enable so the flag is not left false by a tween stopped when the object was
        // deactivated.
        isTweenFinished = true;
    }

    public void StartTween(GameObject go, bool state)
    {
        // Acts only on release (state false); the press itself is ignored.
        if (!state && tweenPosition)
        {
			if (OnTweenStarted != null)
			{
				OnTweenStarted();
			}
			
            tweenPosition.enabled = true;
            // bForward starts false, so the first release plays toward vOriginalEnd and the second
            // toward vOriginalStart.
            bForward = !bForward;

            // After a drag, from keeps the value the last Drag call gave it.
            if (hasDragged)
            {
                if (bForward)
                {
                    tweenPosition.to = vOriginalEnd;
                }
                else
                {
                    tweenPosition.to = vOriginalStart;
                }
            }
            // Else segment below is just a security condition that cleans out the "from" and "to" value of the tween.
            else
            {
                // Starting from the current position keeps the move smooth if target stopped
                // midway.
                tweenPosition.from = target.transform.localPosition;

                if (bForward)
                {
                    tweenPosition.to = vOriginalEnd;
                }
                else
                {
                    tweenPosition.to = vOriginalStart;
                }
            }

            tweenPosition.Play(true);
            isTweenFinished = false;
            hasDragged = false;
        }
    }

    void TweenHasFinished(UITweener tween)
    {
        isTweenFinished = true; 
		
		if (TweenFinished != null)
		{
			TweenFinished();
		}
    }

    public bool IsTweenFinished
    {
        get { return isTweenFinished; }
    }

    void Drag(GameObject go, Vector2 delta)
    {
        if (tweenPosition)
        {
            // followAxis scales each axis, so with (1, 0) a drag delta of (5, 3) moves target 5
            // along x only.
            Vector3 newTweenPosition = target.transform.localPosition + new Vector3(delta.x * followAxis.x, delta.y * followAxis.y, 0);
            tweenPosition.from = target.transform.localPosition;
            tweenPosition.to = newTweenPosition;
            tweenPosition.enabled = true;
            tweenPosition.Play(true);
            hasDragged = true;
        }
    }
}
