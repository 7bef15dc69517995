/*
 * Moves a missile over the current planet's surface each physics step, steering toward a target
 * when homing, and explodes on a hit or when its time to live runs out. The explosion hides the
 * holder, plays a pooled hit particle and sound, then a coroutine damages the collected objects
 * one per frame before Remove is called. isExploding blocks a second explosion until OnEnable
 * resets it. For player missiles, each kill the collector reports raises a stored counter that
 * unlocks achievements at their thresholds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GoogleFu;

public class MissleProjectile : ProjectileBase {

    public float health					= 15.0f;
	public float rotationSpeed			= 2.0f;
	public bool homing					= false;
	public TriggerCollector collector;
	public bool isPlayer = false;
	
	private Vector3 vTargetPos			= Vector3.zero;
	
	private List<Ship> explosionList	= new List<Ship>();
	private float currentMoveSpeed		= 0.0f;
	private float startTime				= 0.0f;
	private Vector3 currentVelocity		= Vector3.zero;
	
	private bool isExploding			= false;
	
	protected override void OnStart(){
		base.OnStart();
		timeStarted = Time.time;
		TTLActivated = true;
		
		if(homing && targetCollector){
			// AddTarget keeps only the first target, so later reports do not retarget the missile.
			targetCollector.TargetAddEvent += AddTarget;
		}

		if(isPlayer){

            collector.TargetDestroyed += CheckAchievement;
		}

	}

    private void CheckAchievement(DestroyableObject target) {

        GoogleFu.AchievementIDRow kaBoomRow = GoogleFu.AchievementID.Instance.GetRow(GoogleFu.AchievementID.rowIds.KaBoom);
        GoogleFu.AchievementIDRow spaceDustRow = GoogleFu.AchievementID.Instance.GetRow(GoogleFu.AchievementID.rowIds.SpaceDust);
        GoogleFu.AchievementIDRow whatEnemyRow = GoogleFu.AchievementID.Instance.GetRow(GoogleFu.AchievementID.rowIds.WhatEnemy);
        // The counter is kept in PlayerPrefs, so it accumulates across missiles and sessions; e.g.
        // a stored 9 becomes 10, and any row whose _MAXVALUE is 10 or less is reported at 100%.
        int kills = PlayerPrefs.GetInt(BAZOOKAKILLID);
        kills++;
        PlayerPrefs.SetInt(BAZOOKAKILLID, kills);
        // The count still grows while signed out; reports are only sent for an authenticated user.
        if (GameCenter.Instance.IsUserAuthenticated())
        {
            if (kills >= kaBoomRow._MAXVALUE) GameCenter.Instance.ReportAchievementProgress(GameCenter.Achievement(GoogleFu.AchievementID.rowIds.KaBoom), 100);
            if (kills >= spaceDustRow._MAXVALUE) GameCenter.Instance.ReportAchievementProgress(GameCenter.Achievement(GoogleFu.AchievementID.rowIds.SpaceDust), 100);
            if (kills >= whatEnemyRow._MAXVALUE) GameCenter.Instance.ReportAchievementProgress(GameCenter.Achievement(GoogleFu.AchievementID.rowIds.WhatEnemy), 100);
        }

    }

    
	public override void OnEnable(){
		base.OnEnable();
        timeStarted = Time.time;
        TTLActivated = true;
		
		// On every enable the holder is re-centred and shown again and isExploding is cleared, so
		// the same missile can fly and explode again.
		if(_cachedHolderTransform){
			_cachedHolderTransform.localRotation = Quaternion.identity;
			_cachedHolderTransform.localPosition = Vector3.zero;
		}

		projectileHolder.SetActive(true);
		isExploding = false;

	}

	void OnDisable(){
		// Clearing the target lets AddTarget accept a new one after the next enable.
		target = null;
	}

	
	protected override void FixedUpdate(){
		
		// A hidden holder means the missile is exploding, so movement stops.
		if(!CachedGameObject.activeSelf || !projectileHolder.activeSelf)
			return;
		
		if(SessionManager.Instance == null || SessionManager.Instance.CurrentPlanet == null)
			return;

		// A time-out explodes in place with no collision info.
		if(TTLActivated && (Time.time - timeStarted >= TTL)){	
			DoDamage(null);
			return;
		}
		
        Planet planet = SessionManager.Instance.CurrentPlanet;
		Vector3 pos	= _cachedTransform.position;
		
		if(homing && target && target.gameObject.activeSelf){
			
			// Aims 5 units ahead along the holder's facing, snaps that point to the planet and
			// eases toward it with SmoothDamp, where moveSpeed is the smoothing time, so a larger
			// value moves slower.
			pos	= _cachedTransform.position + (_cachedHolderTransform.forward * 5.0f);
			pos = planet.CalculatePosition(pos);
			
			pos = Vector3.SmoothDamp(_cachedTransform.position, pos, ref currentVelocity, moveSpeed);
			
			Vector3 direction = target.position - _cachedTransform.position;
			direction.Normalize();
			
			// Projects the target direction onto the missile's local right/forward plane, dropping
			// the up part so turning stays along the surface; a target straight to the right gives
			// x 1, y 0.
			Vector3 targetPointOnTangentPlan = Vector3.zero;
			targetPointOnTangentPlan.x = Vector3.Dot(_cachedTransform.right, direction);
			targetPointOnTangentPlan.y = Vector3.Dot(_cachedTransform.forward, direction);

			Vector3 newDirection = (_cachedTransform.forward * targetPointOnTangentPlan.y) + (_cachedTransform.right * targetPointOnTangentPlan.x);
			newDirection.Normalize();
			
			Quaternion targetRotation = Quaternion.FromToRotation(_cachedHolderTransform.forward,newDirection) * _cachedHolderTransform.rotation;
			
			// Turns only part of the way per step, e.g. 0.02 × 2 = 0.04 of the remaining angle.
			_cachedHolderTransform.rotation =  Quaternion.Slerp(_cachedHolderTransform.rotation, targetRotation, Time.deltaTime * rotationSpeed);	
			_cachedTransform.position = pos;
            // Re-aligns the body's up axis with the direction GetDirectionFromCenter returns for
            // the new position, keeping the missile level with the surface.
            _cachedTransform.rotation = Quaternion.FromToRotation(_cachedTransform.up, planet.GetDirectionFromCenter(_cachedTransform.position)) * _cachedTransform.rotation;

		}else{
			
			// Without a live target the missile flies along its body's forward, and the holder
			// turns toward the actual step direction at a fixed rate of 4.
			pos	= _cachedTransform.position + (_cachedTransform.forward * 5.0f);
            pos = planet.CalculatePosition(pos);
			pos = Vector3.SmoothDamp(_cachedTransform.position, pos, ref currentVelocity, moveSpeed);
			
			Quaternion startRotation = Quaternion.FromToRotation(_cachedHolderTransform.forward, (pos - _cachedTransform.position).normalized);
			
			_cachedHolderTransform.rotation =  Quaternion.Slerp(_cachedHolderTransform.rotation, startRotation * _cachedHolderTransform.rotation, Time.deltaTime * 4.0f);	
			_cachedTransform.position = pos;
            _cachedTransform.rotation = Quaternion.FromToRotation(_cachedTransform.up, planet.GetDirectionFromCenter(_cachedTransform.position)) * _cachedTransform.rotation;
		}

	}


	public void AddTarget(DestroyableObject _target){
		if(target == null){
			target = _target.CachedTransform;
		}
	}


	IEnumerator DoAreaDamage(){

		// Handles one collected object per frame until the list is empty.
		while(collector.collectedList.Count > 0){
			
			// Null entries are dropped without damage and without waiting a frame.
			if(collector.collectedList[0] == null){
				collector.collectedList.RemoveAt(0);
				continue;
			}

			int count = collector.collectedList.Count;
            collector.collectedList[0].CheckCollision(CachedGameObject, defaultDamage, collector.collectedList[0].GetStats().isImmortal);
			
			// A destroyed object has already left the collector; only a survivor is taken off here.
			if(collector.collectedList.Count == count)
				collector.collectedList.RemoveAt(0);

			yield return null;
		}
		
		// Remove runs only after every collected object has been handled.
		Remove();
		yield break;
	}

	protected override void DoDamage(CollisionInfo info){
		
		// isExploding stops repeat calls, e.g. a time-out arriving while area damage is still
		// running.
		if(!CachedGameObject.activeSelf || isExploding)
			return;
		
		if(Application.isLoadingLevel || !Application.isPlaying)
			return;
		
		if(SessionManager.Instance == null || SessionManager.Instance.CurrentPlanet == null)
			return;
		
		// Hiding the holder also stops FixedUpdate from moving the missile.
		projectileHolder.SetActive(false);
		
		ParticlePlayer particle = ParticlePool.Instance.GetParticle(onHitParticle.name);
		
		SoundManager.singleton.PlayPool(onHitSoundID,CachedTransform.position);
	
		if(particle != null){
			// The particle is switched off and on around the move, so it is re-enabled at the hit
			// point.
			particle.CachedGameObject.SetActive(false);
			particle.CachedTransform.position = _cachedTransform.position;
			particle.CachedTransform.rotation = _cachedTransform.rotation;
			particle.CachedGameObject.SetActive(true);
		}
		
		isExploding = true;
		StartCoroutine(DoAreaDamage());
	}

	

}
