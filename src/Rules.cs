using UnityEngine;

/// <summary>
/// The scoring rules of a mission: end bonuses, the score multiplier steps and when bonus boxes
/// may be given. The box thresholds are SessionManager's nextMultiplayerThreshold and
/// giveLifeBoxThreshold.
/// </summary>
public class Rules : MonoBehaviour
{
	public static Rules Instance;

	public int lifeBonusScore = 500;
	public float defendableBonusScore = 1000f;
	public int multiplierDelta = 1000;
	public int maxMultiplier = 10;
	/// <summary>
	/// A health box is due when the shield is below this part of its maximum.
	/// </summary>
	public float healthBoxShieldRatio = 0.3f;

	void Awake ()
	{
		Instance = this;
	}

	/// <summary>
	/// The score needed grows with the multiplier at the last box: threshold times that multiplier.
	/// </summary>
	public bool CanGiveMultiplier (ulong scoreSinceLastBox, ulong multiplierAtLastBox)
	{
		return scoreSinceLastBox >= (ulong)SessionManager.Instance.nextMultiplayerThreshold * multiplierAtLastBox;
	}

	public bool CanGiveLifeBox (ulong scoreSinceLastLifeBox)
	{
		return scoreSinceLastLifeBox >= (ulong)SessionManager.Instance.giveLifeBoxThreshold;
	}

	public bool CanGiveHealthBox (float shield, float maxShield)
	{
		return maxShield > 0f && shield < maxShield * healthBoxShieldRatio;
	}
}
