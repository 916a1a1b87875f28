// Stands in for NGUI's UISlider: keeps a value from 0 to 1 (in steps if it has them) and tells onValueChange and its GameObject (OnSliderChange) when it moves.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public delegate void OnValueChange(float val);

	public OnValueChange onValueChange;
	public int numberOfSteps = 0;
	public Vector2 fullSize = Vector2.zero;

	float mValue = 1f;

	public float sliderValue
	{
		get { return mValue; }
		set
		{
			float val = Mathf.Clamp01(value);
			if (numberOfSteps > 1) val = Mathf.Round(val * (numberOfSteps - 1)) / (numberOfSteps - 1);
			if (val == mValue) return;
			mValue = val;
			gameObject.SendMessage("OnSliderChange", SendMessageOptions.DontRequireReceiver);
			if (onValueChange != null) onValueChange(mValue);
		}
	}
}
