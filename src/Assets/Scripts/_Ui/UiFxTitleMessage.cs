/*
 * Sets, colors and fades in the lines of a title, using one UILabel under this object per line.
 */
using UnityEngine;
using System.Collections;



public class UiFxTitleMessage : MonoBehaviour
{
	public enum eTypeColor
	{
		teal,
		red,
		green,
		orange,
	}

	/// <summary>
	/// Indexed by the eTypeColor value, so its order must follow the enum's: red, the second
	/// member, takes the second entry.
	/// </summary>
	static string[] aColorsHex = new string[] { "1efdfd", "ff2a2a", "6cff00", "ff8400" };

	float tTweenIn = 0.3f;

	// the labels below the title, one a line
	UILabel[] getLines ()
	{
		return GetComponentsInChildren<UILabel>();
	}

	public void SetColor (eTypeColor color)
	{
		foreach (UILabel each in getLines())
		{
			each.color = ColorTools.HexToColor_24bit(aColorsHex[(int)color]);
		}
	}

	public void SetMessage (string[] lines)
	{
		UILabel[] aLines = getLines();

		// Runs over the labels, not the lines: with three labels and two lines the third is
		// cleared, and any extra lines are dropped.
		for (int i = 0; i < aLines.Length; i++)
		{
			aLines[i].text = i < lines.Length ? lines[i] : string.Empty;
		}
	}

	public void TweenMessage (string[] lines, float tDelay = 0f, bool fromBlank = false)
	{
		// Stops a delayed message still waiting, so it can't overwrite this one.
		StopAllCoroutines();

		if (fromBlank)
		{
			Reset();
		}

		StartCoroutine(ITweenMessage(lines, tDelay));
	}

	IEnumerator ITweenMessage (string[] lines, float tDelay)
	{
		if (tDelay > 0)
		{
			yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(tDelay));
		}

		SetMessage(lines);

		foreach (UILabel each in getLines())
		{
			TweenAlpha.Begin(each.gameObject, tTweenIn, 1f);
		}
	}

	public void Reset ()
	{
		StopAllCoroutines();

		foreach (UILabel each in getLines())
		{
			each.text = string.Empty;
			TweenAlpha.Begin(each.gameObject, 0f, 0f);
		}
	}
}
