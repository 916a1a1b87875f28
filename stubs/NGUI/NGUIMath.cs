// Stands in for NGUI's NGUIMath helpers.
using UnityEngine;

static public class NGUIMath
{
	// The bounds of the widgets under child, in root's space
	static public Bounds CalculateRelativeWidgetBounds(Transform root, Transform child)
	{
		UIWidget[] widgets = child.GetComponentsInChildren<UIWidget>();
		if (widgets.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);

		Vector3 vMin = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		Vector3 vMax = new Vector3(float.MinValue, float.MinValue, float.MinValue);

		foreach (UIWidget w in widgets)
		{
			// This stub takes each widget's corners about its transform's centre and ignores its
			// pivot, which NGUI's version applies.
			Vector2 size = w.relativeSize * 0.5f;
			Vector3 a = root.InverseTransformPoint(w.transform.TransformPoint(new Vector3(-size.x, -size.y, 0f)));
			Vector3 b = root.InverseTransformPoint(w.transform.TransformPoint(new Vector3(size.x, size.y, 0f)));
			vMin = Vector3.Min(vMin, Vector3.Min(a, b));
			vMax = Vector3.Max(vMax, Vector3.Max(a, b));
		}

		Bounds bounds = new Bounds(vMin, Vector3.zero);
		bounds.Encapsulate(vMax);
		return bounds;
	}
}
