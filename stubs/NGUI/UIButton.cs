// Stands in for NGUI's UIButton: Click and Press send the GameObject's behaviours what NGUI's UICamera sends under a mouse (OnHover, OnPress, OnClick).
using UnityEngine;

public class UIButton : MonoBehaviour
{
	// The mouse comes over, clicks and goes
	public void Click()
	{
		gameObject.SendMessage("OnHover", true, SendMessageOptions.DontRequireReceiver);
		gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		gameObject.SendMessage("OnHover", false, SendMessageOptions.DontRequireReceiver);
	}

	// The mouse comes over and holds down, or lets go and leaves
	public void Press(bool isDown)
	{
		if (isDown) gameObject.SendMessage("OnHover", true, SendMessageOptions.DontRequireReceiver);
		gameObject.SendMessage("OnPress", isDown, SendMessageOptions.DontRequireReceiver);
		if (!isDown) gameObject.SendMessage("OnHover", false, SendMessageOptions.DontRequireReceiver);
	}
}
