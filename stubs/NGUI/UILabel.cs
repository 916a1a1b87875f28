// Stands in for NGUI's UILabel: keeps its text and font.
using UnityEngine;

public class UILabel : UIWidget
{
	public string text = "";
	public UIFont font;

	// No font metrics here: each character is taken as one square of the font's size
	public override Vector2 relativeSize { get { return new Vector2(text.Length, 1f); } }
}
