using UnityEngine;

/// <summary>
/// Health, shield, lives, score and speeds of a destroyable object.
/// </summary>
public class Stats : MonoBehaviour
{
	public float health = 100f;
	public float maxHealth = 100f;
	public float shield = 0f;
	public float maxShield = 0f;
	public float speed = 1f;
	public float rotationSpeed = 1f;
	public bool isImmortal = false;
	public bool isPlayer = false;
	public int score = 10;
	public int startLifes = 3;

	private int currentLifes = -1;

	/// <summary>
	/// Lives left; starts at startLifes.
	/// </summary>
	public int CurrentLifes
	{
		get { if (currentLifes < 0) currentLifes = startLifes; return currentLifes; }
		set { currentLifes = value; }
	}

	/// <summary>
	/// Lives left, as the end-of-level bonus counts them.
	/// </summary>
	public int Lifes { get { return CurrentLifes; } }

	public float GetMaxHealth ()
	{
		return maxHealth;
	}

	public float GetMaxShieldValue ()
	{
		return maxShield;
	}

	/// <summary>
	/// Full health and shield again.
	/// </summary>
	public void Reset ()
	{
		health = maxHealth;
		shield = maxShield;
	}
}
