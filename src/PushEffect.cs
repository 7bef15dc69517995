/*
 * Pushes an AI for two seconds: Start clears its states and turns the player-to-AI direction into
 * the AI's local frame, with the forward part negated. Update then feeds that direction and the
 * SetPushForce speed to the AI every frame, and at time-out sets MOVE and destroys this component.
 */
using UnityEngine;

public class PushEffect : WeaponBase {
	
	private AI aiComp;
	private Vector3 m_vMoveDir;
	private float TTL = 2;
	
	
	private Transform _aiTransform;

	private float maxPushSpeed;
	private float speed;

	void Start () {
		aiComp = GetComponent<AI>();		
		
		if(aiComp){
			_aiTransform = aiComp.transform;
			aiComp.ClearAllStates();
		}
		
		
		
		Ship pShip = SessionManager.Instance.PlayerShip;
		
		if(pShip && _aiTransform){
			
			
			Vector3 playerPos		= pShip.transform.position;
			Vector3 aiPos			= _aiTransform.position;
			
			Vector3 distanceVector	= aiPos - playerPos;
			distanceVector.Normalize();
			
			m_vMoveDir.x		= Vector3.Dot(distanceVector, _aiTransform.right);
			m_vMoveDir.y		= Vector3.Dot(distanceVector, _aiTransform.forward)*-1;
			speed				= 0.0f;

			aiComp.SetCurrentSpeed(0.0f);
		}
	}
	
	public void SetPushForce(float force){
		maxPushSpeed = force;
	}
	
	void Update () {
		
		aiComp.SetMoveDir(m_vMoveDir);
		
		TTL -= Time.deltaTime;
		
		speed = maxPushSpeed;
		aiComp.SetCurrentSpeed(speed);
		

		if(TTL < 0.0f){
			aiComp.SetStates(AI.STATE.MOVE);
			Destroy(this);	
		}
	}

	public void Reset(){
		TTL = 2;
		Start();
	}

}
