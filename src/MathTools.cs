using UnityEngine;

public static class MathTools
{
	/// <summary>
	/// The great-circle arc between two directions from the sphere's centre: radius times the
	/// angle between them in radians.
	/// </summary>
	public static float DistanceOnSphere (Vector3 dirA, Vector3 dirB, float radius)
	{
		double cos = Vector3.Dot (dirA.normalized, dirB.normalized);
		return (float)System.Math.Acos (System.Math.Max (-1.0, System.Math.Min (1.0, cos))) * radius;
	}
}
