// Stands in for NGUI's UIButton: Click and Press send the GameObject's behaviours what NGUI's UICamera sends under a mouse (OnHover, OnPress, OnClick).
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public void Click()
	{
		Click(gameObject);
	}

	public void Press(bool isDown)
	{
		Press(gameObject, isDown);
	}

	// The mouse comes over, clicks and goes
	public static void Click(GameObject go)
	{
		go.SendMessage("OnHover", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnHover", false, SendMessageOptions.DontRequireReceiver);
	}

	// The mouse comes over and holds down, or lets go and leaves
	public static void Press(GameObject go, bool isDown)
	{
		if (isDown) go.SendMessage("OnHover", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", isDown, SendMessageOptions.DontRequireReceiver);
		if (!isDown) go.SendMessage("OnHover", false, SendMessageOptions.DontRequireReceiver);
	}
}
