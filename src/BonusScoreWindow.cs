/*
 * Fills a bonus score window each time it is enabled, with a life bonus row and one row per
 * defended object, and adds those bonuses to the session score without multipliers. StartAnimation
 * slides the window in with its TweenPosition; ChangeDirection, while the tween runs forward,
 * waits up to showTime seconds or until a click sets cancel, then toggles the tween back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BonusScoreWindow : MonoBehaviour {


	[System.Serializable]
	public class BonusObject
	{
		public GameObject bonusObject;
		public UILabel titleLabel;
		public UILabel valueLabel;
		public UILabel totalValueLabel;
	}


	public BonusObject lifeBonus;
	public BonusObject[] defenceBonus;

	public BonusObject firstDefenceObject;
	public BonusObject secondDefenceObject;

	private SessionManager sessionManager;
	private TweenPosition tweenComp;
	private bool cancel = false;
	
	private float showTimer = 0.0f;
	private float showTime	= 3.0f;

	void Awake(){
		tweenComp = GetComponent<TweenPosition>();
	}

	public void ChangeDirection(){
		if(tweenComp.direction == AnimationOrTween.Direction.Forward){
			StartCoroutine(WaitAndToggle());
		}
	}

	IEnumerator WaitAndToggle(){
		
		while(!cancel && showTimer < showTime){
			showTimer += Time.deltaTime;
			yield return null;
		}

		// Setting cancel here also lets IsCanceled report a timed-out wait as finished.
		cancel = true;
		tweenComp.Toggle();

	}


	public void StartAnimation(){
		if(tweenComp != null){
			showTimer 		= 0.0f;
			cancel = false;
			
			tweenComp.enabled = true;
			tweenComp.PlayForward();
		}
	}

	public bool IsCanceled(){
		return cancel;
	}

	void OnClick(){
		cancel = true;	
	}

	void OnEnable(){
		// The tween is disabled so the window stays put until StartAnimation is called.
		tweenComp.enabled	= false;
		showTimer 			= 0.0f;
		cancel 				= false;
		
		sessionManager = SessionManager.Instance;
		lifeBonus.titleLabel.text = "Amount of Lifes Left";
		lifeBonus.valueLabel.text = Rules.Instance.lifeBonusScore.ToString() + " X " + sessionManager.PlayerShip.GetStats().Lifes;
		lifeBonus.totalValueLabel.text = (sessionManager.PlayerShip.GetStats().Lifes * Rules.Instance.lifeBonusScore).ToString();
		// Example: 3 lives with lifeBonusScore 500 shows "500 X 3", totals 1500 and adds 1500 to
		// the score.
		sessionManager.AddScoreNoMultipliers((ulong)(sessionManager.PlayerShip.GetStats().Lifes * Rules.Instance.lifeBonusScore));

		// Every row is hidden first, so only rows matched to a defended object end up visible.
		for(int i = 0; i < defenceBonus.Length; i++){
			defenceBonus[i].bonusObject.SetActive(false);
		}

		if(WaveManager.Instance.winLoseConfig.objectToDefend.Count > 0){
			
			List<DestroyableObject> defenceBase = WaveManager.Instance.winLoseConfig.objectToDefend;
			
			for(int i = 0; i < defenceBase.Count; i++){
				// The health fraction scales the bonus: health 40 of max 80 with
				// defendableBonusScore 1000 gives 0.5 × 1000 = 500, shown as "1000 X 50.0".
				ulong deffenceObjectScore = (ulong)((defenceBase[i].GetStats().health / defenceBase[i].GetStats().GetMaxHealth()) * Rules.Instance.defendableBonusScore);
				defenceBonus[i].bonusObject.SetActive(true);
				defenceBonus[i].titleLabel.text = "Defence Bonus";
				defenceBonus[i].valueLabel.text = Rules.Instance.defendableBonusScore.ToString() + " X " + ((defenceBase[i].GetStats().health / defenceBase[i].GetStats().GetMaxHealth()) * 100.0f).ToString("0.0");
				defenceBonus[i].totalValueLabel.text = deffenceObjectScore.ToString();
				sessionManager.AddScoreNoMultipliers(deffenceObjectScore);
			}
		}
	}



}
