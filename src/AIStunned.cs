using UnityEngine;

/// <summary>
/// Added to a ship that was stunned (its Ship turned off): turns the Ship back on after
/// stunTime seconds and removes itself. A second stun restarts the time.
/// </summary>
public class AIStunned : MonoBehaviour
{
	public float stunTime = 2f;

	private float timer;

	void Awake ()
	{
		AIStunned first = GetComponent<AIStunned> ();
		if (first != this)
		{
			first.timer = 0f;
			Destroy (this);
		}
	}

	void Update ()
	{
		timer += Time.deltaTime;
		if (timer >= stunTime)
		{
			Ship ship = GetComponent<Ship> ();
			if (ship != null)
			{
				ship.enabled = true;
			}
			Destroy (this);
		}
	}
}
