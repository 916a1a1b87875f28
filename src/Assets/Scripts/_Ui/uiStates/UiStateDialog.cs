using UnityEngine;
using System.Collections;



public class UiStateDialog : MonoBehaviour
{
	[HideInInspector]
	public bool visible = false;

	void Awake ()
	{
		// buttons get their links as a state's do
		foreach (UIButton eachButton in GetComponentsInChildren<UIButton>())
		{
			eachButton.gameObject.AddComponent<UiButtonEventLink>();
		}

		foreach (UIImageButton eachButton in GetComponentsInChildren<UIImageButton>())
		{
			eachButton.gameObject.AddComponent<UiButtonEventLink>();
		}

		// hidden until shown, so CloseAllDialogs sees it right
		Park();
	}

	public void Init ()
	{
		// nothing left to set: Awake has hidden it
	}

	public void Destroy ()
	{
		StopAllCoroutines();
	}

	public void TweenIn (float tDuration)
	{
		StopAllCoroutines();
		visible = true;
		transform.localScale = Vector3.one * 0.8f;
		TweenScale.Begin(gameObject, tDuration, Vector3.one);
	}

	public void TweenOut (float tDuration)
	{
		visible = false;
		StartCoroutine(IPark(tDuration));
	}

	IEnumerator IPark (float tDuration)
	{
		yield return StartCoroutine(CoroutineTools.WaitForRealSeconds(tDuration));
		Park();
	}

	void Park ()
	{
		// out of sight, as the hidden screens
		transform.localPosition = new Vector3(0, -80000, 0);
	}

	public UiButtonEventLink GetButtonById (string id)
	{
		id = id.ToLower();

		foreach (UiButtonEventLink btn in GetComponentsInChildren<UiButtonEventLink>())
		{
			if (btn.name.ToLower() == id)
			{
				return btn;
			}
		}

		return null;
	}
}
