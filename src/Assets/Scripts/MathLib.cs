using System;
using UnityEngine;

/// <summary>
/// Angles (in radians), distances and decay for the game engine
/// </summary>
public class MathLib
{
	public const float R180 = (float)Math.PI;
	public const float R360 = R180 * 2f;
	public const float R90 = R180 / 2f;
	public const float R45 = R180 / 4f;
	public const float R22 = R180 / 8f;

	public static float degreesToRadians(float degrees)
	{
		return degrees * R180 / 180f;
	}

	public static float radiansToDegrees(float radians)
	{
		return radians * 180f / R180;
	}

	/// <summary>
	/// angle of the line from point 1 to point 2
	/// </summary>
	public static float getRadians(float x1, float y1, float x2, float y2)
	{
		return (float)Math.Atan2(y2 - y1, x2 - x1);
	}

	public static float getDistance(float x1, float y1, float x2, float y2)
	{
		return (float)Math.Sqrt(getDistance_nosquare(x1, y1, x2, y2));
	}

	/// <summary>
	/// the squared distance, to compare with a squared length
	/// </summary>
	public static float getDistance_nosquare(float x1, float y1, float x2, float y2)
	{
		// Without the root this is cheaper and still orders distances correctly.
		return (x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1);
	}

	/// <summary>
	/// a - b, the short way round (-PI..PI)
	/// </summary>
	public static float getShortestAngleDiff(float a, float b)
	{
		// C# % keeps the sign of a - b, so diff lands in (-2PI, 2PI). The wrap then brings it into
		// [-PI, PI]. For example, a = 350°, b = 10° gives 340°, which becomes -20°.
		float diff = (a - b) % R360;
		if (diff > R180)
		{
			diff -= R360;
		}
		else if (diff < -R180)
		{
			diff += R360;
		}
		return diff;
	}

	public static Vector2 radiansToVector(float radians, float length)
	{
		return new Vector2((float)Math.Cos(radians) * length, (float)Math.Sin(radians) * length);
	}

	/// <summary>
	/// value times factor for each 60 fps frame that passed (frameDelta = Time.deltaTime / (1/60))
	/// </summary>
	public static float deltaDecay(float value, float factor, float frameDelta)
	{
		// Using Pow makes the decay depend only on elapsed time. With factor 0.9 and frameDelta 2
		// (30 fps) the result is 0.81, the same as two 60 fps frames.
		return value * (float)Math.Pow(factor, frameDelta);
	}
}
