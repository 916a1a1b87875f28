using System.Globalization;
using UnityEngine;

/// <summary>
/// Colours from their web notation
/// </summary>
public class ColorTools
{
	/// <summary>
	/// "rrggbb" to an opaque colour
	/// </summary>
	public static Color HexToColor_24bit(string hex)
	{
		int rgb = int.Parse(hex, NumberStyles.HexNumber);
		return new Color((rgb >> 16 & 255) / 255f, (rgb >> 8 & 255) / 255f, (rgb & 255) / 255f, 1f);
	}
}
