// Stands in for NGUI's UIImageButton: a button drawn with sprites; Click and Press act as on UIButton.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
	public void Click()
	{
		UIButton.Click(gameObject);
	}

	public void Press(bool isDown)
	{
		UIButton.Press(gameObject, isDown);
	}
}
