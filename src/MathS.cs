using UnityEngine;

/// <summary>
/// Interpolation helpers; t is clamped to [0, 1].
/// </summary>
public static class MathS
{
	private static float Clamp01 (float t)
	{
		return t < 0f ? 0f : (t > 1f ? 1f : t);
	}

	public static float Lerp (float a, float b, float t)
	{
		return a + (b - a) * Clamp01 (t);
	}

	public static Vector3 Vector3Lerp (Vector3 a, Vector3 b, float t)
	{
		return Vector3.Lerp (a, b, Clamp01 (t));
	}

	public static Color ColorLerp (Color a, Color b, float t)
	{
		return Color.Lerp (a, b, Clamp01 (t));
	}
}
