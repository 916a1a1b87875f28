using UnityEngine;



public class UiFxScreenFade : MonoBehaviour
{
	// a full-screen sprite on this object: out dims the screen away, in brings it back

	public void TweenOut (float tDuration, bool toBlack)
	{
		TweenAlpha.Begin(gameObject, tDuration, toBlack ? 1f : 0.5f);
	}

	public void TweenIn (float tDuration, bool fromBlack)
	{
		if (fromBlack)
		{
			TweenAlpha.Begin(gameObject, 0f, 1f);
		}
		TweenAlpha.Begin(gameObject, tDuration, 0f);
	}
}
