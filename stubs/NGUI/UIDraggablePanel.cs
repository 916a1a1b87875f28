// Stands in for NGUI's UIDraggablePanel: a clipped panel whose contents are dragged; ResetPosition scrolls back to where it started.
using UnityEngine;

public class UIDraggablePanel : MonoBehaviour
{
	Vector3 mStartPosition;

	void Awake()
	{
		mStartPosition = transform.localPosition;
	}

	// Moves the panel back and its clipping with it, as NGUI's drag does
	public void ResetPosition()
	{
		Vector3 offset = mStartPosition - transform.localPosition;
		UIPanel panel = GetComponent<UIPanel>();
		transform.localPosition = mStartPosition;
		panel.clipRange = new Vector4(panel.clipRange.x - offset.x, panel.clipRange.y - offset.y, panel.clipRange.z, panel.clipRange.w);
	}
}
