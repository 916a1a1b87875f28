// Stands in for NGUI's UIPanel: the widgets under it show while it is enabled; keeps its clipping rectangle (centre x, y, width, height).
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;
}
