using UnityEngine;
using System.Collections;



public class UiFxCoinTravel : MonoBehaviour
{
	// time a coin takes to fly, and a count step takes
	public static float tStep = 0.08f;

	static int spritesMax = 20;

	/// <summary>
	/// Raised by each FxTextTween call; an older count stops once this no longer matches its own
	/// number.
	/// </summary>
	int textTweenNr = 0;

	public int getSpriteCount (int amount)
	{
		// One sprite trip per 10 coins, rounded up and capped at 20: 35 gives 4, 250 gives 20, 0
		// gives 0.
		return Mathf.Min(Mathf.CeilToInt(Mathf.Abs(amount) / 10f), spritesMax);
	}

	public float GetTimeTotalForAmount (int amount)
	{
		// For example, 4 trips take 0.32 s, and the cap of 20 gives at most 1.6 s.
		return tStep * getSpriteCount(amount);
	}

	public void FxCoinTravel (GameObject target, int amount)
	{
		StartCoroutine(ICoinTravel(transform, target.transform, amount));
	}

	public void FxCoinTravelBack (GameObject source, int amount)
	{
		StartCoroutine(ICoinTravel(source.transform, transform, amount));
	}

	IEnumerator ICoinTravel (Transform from, Transform to, int amount)
	{
		// this object stands at the bank; its child sprCoin flies one coin after the other, each in tStep
		UISprite sprCoin = transform.Find("sprCoin").GetComponent<UISprite>();
		float tTotal = GetTimeTotalForAmount(amount);
		// Real time keeps the effect running while timeScale is 0.
		float tStart = Time.realtimeSinceStartup;

		sprCoin.alpha = 1;
		while (Time.realtimeSinceStartup - tStart < tTotal)
		{
			// p starts again from 0 every tStep, so the single sprite repeats the trip once per
			// coin.
			float p = ((Time.realtimeSinceStartup - tStart) % tStep) / tStep;
			sprCoin.transform.position = Vector3.Lerp(from.position, to.position, p);
			yield return null;
		}
		sprCoin.alpha = 0;
	}

	// the first template is for a single coin
	public string GetTextTweenString (string templateOne, string template, int value)
	{
		return (value == 1 ? templateOne : template).Replace("#", Translate.FormatNumber(value));
	}

	public void FxTextTween (UILabel txt, string templateOne, string template, int from, int to)
	{
		// a newer count on the label stops this one
		StartCoroutine(ITextTween(++textTweenNr, txt, templateOne, template, from, to));
	}

	IEnumerator ITextTween (int nr, UILabel txt, string templateOne, string template, int from, int to)
	{
		// counts as the coins come in, over GetTimeTotalForAmount
		float tTotal = GetTimeTotalForAmount(to - from);
		float tStart = Time.realtimeSinceStartup;

		// Ends without touching the label once a newer tween has started.
		while (nr == textTweenNr)
		{
			// A zero total time, as when from equals to, writes the final number at once.
			float p = tTotal > 0 ? Mathf.Clamp01((Time.realtimeSinceStartup - tStart) / tTotal) : 1f;
			txt.text = GetTextTweenString(templateOne, template, from + Mathf.RoundToInt((to - from) * p));

			if (p == 1f)
			{
				yield break;
			}
			yield return null;
		}
	}
}
