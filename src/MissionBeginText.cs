/*
 * Plays the mission intro's number animation and hides itself a set time after the animation
 * stops. Update stores the clip's time on every unpaused frame, so ContinuePlay can resume from
 * that point after the object was hidden and shown again.
 */
using UnityEngine;

public class MissionBeginText : MonoBehaviour
{
	public UIPanel numberAnimation;
	public float timeToDeactivateAfterAnimation = 3f;
	
	
	float deActivatingTimer = 0;
	bool isDeActivating = false;
	float resumeTime=0f;

	public void PlayAnimation()
	{
		if(numberAnimation)
		{
			Debug.Log("Number Animation Time: "+numberAnimation.animation["NumbersLeftToRight"].time);

			// Restarts only when the clip is at its end or has not yet begun, so a call in
			// mid-play does not cut it short.
			if(numberAnimation.animation["NumbersLeftToRight"].time >= numberAnimation.animation["NumbersLeftToRight"].length||
				numberAnimation.animation["NumbersLeftToRight"].time <=0)
			{
				numberAnimation.gameObject.SetActive(true);
				numberAnimation.animation.Rewind("NumbersLeftToRight");
				numberAnimation.animation.Play("NumbersLeftToRight");
			}
		}
	}
	void OnDisable()
	{
		// Cleared so the hide countdown starts fresh the next time the object is shown.
		isDeActivating = false;
	}

	public void ContinuePlay()
	{
		if(numberAnimation && resumeTime != 0)
		{

			numberAnimation.animation["NumbersLeftToRight"].time = resumeTime;
			numberAnimation.animation.Play("NumbersLeftToRight");
		}
	}

	void OnEnable()
	{
	}

	// Update is called once per frame
	void Update ()
	{

		// While the game is paused, the stored time and the hide countdown are left untouched.
		if(Time.timeScale == 0)
		{
			return;
		}

		resumeTime = numberAnimation ? numberAnimation.animation["NumbersLeftToRight"].time : resumeTime;
		if(numberAnimation)
		{
			// With the default of 3, the intro and its number panel hide about three seconds after
			// the animation stops.
			if(!isDeActivating && !numberAnimation.animation.isPlaying)
			{
				isDeActivating = true;
				deActivatingTimer = timeToDeactivateAfterAnimation;
			}		
			if(isDeActivating && deActivatingTimer > 0)
			{
				deActivatingTimer -=Time.deltaTime;
				
				if(deActivatingTimer < 0)
				{
					gameObject.SetActive(false);
					numberAnimation.gameObject.SetActive(false);
				}
			}
		}
	}

}
