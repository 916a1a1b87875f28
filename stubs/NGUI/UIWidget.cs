// Stands in for NGUI's UIWidget, the base of labels and sprites: keeps a colour and alpha; nothing is drawn here.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	// Size in units of the transform's scale, as NGUIMath measures it
	public virtual Vector2 relativeSize { get { return Vector2.one; } }

	// Sizes come from the atlas, which isn't here; the position is snapped to whole pixels
	public void MakePixelPerfect()
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.RoundToInt(pos.x), Mathf.RoundToInt(pos.y), Mathf.RoundToInt(pos.z));
	}

	// Nothing is drawn, so there is no geometry to rebuild
	public void MarkAsChanged()
	{
	}
}
