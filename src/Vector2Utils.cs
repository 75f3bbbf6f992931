using UnityEngine;

public class Vector2Utils {
	public const float RADIANS_TO_DEGREES = 57.29578f; // 180 / pi
	
	public static Vector2 VectorBetweenPoints(Vector2 from, Vector2 to) {
		return to - from;
	}
	
	public static float DistanceBetweenPoints(Vector2 a, Vector2 b) {
		return Vector2.Distance(a, b);
	}
	
	/// <summary>
	/// Degrees clockwise from up (+y), 0 to 360: (1, 0) gives 90 and (0, -1) gives 180.
	/// </summary>
	public static float AngleFromUp(Vector2 v) {
		float angle = Mathf.Atan2(v.x, v.y) * RADIANS_TO_DEGREES;
		if (angle < 0) {
			angle += 360;
		}
		return angle;
	}
}
