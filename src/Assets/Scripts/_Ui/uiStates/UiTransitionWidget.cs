using UnityEngine;



public class UiTransitionWidget : MonoBehaviour
{
	// where the widget comes from and goes to, from its place in the screen
	public Vector3 offset = new Vector3(0, -60, 0);

	Vector3 posHome;

	public void Init (UiState state)
	{
		posHome = transform.localPosition;
	}

	public void Stop ()
	{
		TweenPosition.Begin(gameObject, 0f, posHome);
	}

	public void TweenIn ()
	{
		transform.localPosition = posHome + offset;
		TweenPosition.Begin(gameObject, 0.3f, posHome);
	}

	public void TweenOut ()
	{
		TweenPosition.Begin(gameObject, 0.09f, posHome + offset);
	}
}
