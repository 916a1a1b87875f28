using UnityEngine;



public class UiFxSpinner : MonoBehaviour
{
	// a spinning sprite on this object, shown while the game waits for a store or a site

	bool spinning = false;

	void Update ()
	{
		if (spinning)
		{
			// real time: it turns while the game is paused too
			transform.localRotation = Quaternion.Euler(0, 0, Time.realtimeSinceStartup * -360f);
		}
	}

	public void Show ()
	{
		spinning = true;
		TweenAlpha.Begin(gameObject, 0.2f, 1f);
	}

	public void Hide ()
	{
		spinning = false;
		TweenAlpha.Begin(gameObject, 0.2f, 0f);
	}

	public void InitHidden ()
	{
		spinning = false;
		TweenAlpha.Begin(gameObject, 0f, 0f);
	}
}
