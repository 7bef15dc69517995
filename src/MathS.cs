using UnityEngine;

/// <summary>
/// Interpolation helpers; t is clamped to [0, 1].
/// </summary>
public static class MathS
{
	public static float Lerp (float a, float b, float t)
	{
		return Mathf.Lerp (a, b, t);
	}

	public static Vector3 Vector3Lerp (Vector3 a, Vector3 b, float t)
	{
		return Vector3.Lerp (a, b, t);
	}

	public static Color ColorLerp (Color a, Color b, float t)
	{
		return Color.Lerp (a, b, t);
	}
}
