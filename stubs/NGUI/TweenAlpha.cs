// Stands in for NGUI's TweenAlpha: tweens the alpha of the GameObject's widgets, or of the widgets below it when it has none.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from;
	public float to;

	UIWidget[] widgets
	{
		get
		{
			UIWidget[] own = GetComponents<UIWidget>();
			return own.Length > 0 ? own : GetComponentsInChildren<UIWidget>();
		}
	}

	protected override void OnUpdate(float factor)
	{
		foreach (UIWidget w in widgets) w.alpha = Mathf.Lerp(from, to, factor);
	}

	static public TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		UIWidget[] widgets = comp.widgets;
		comp.from = widgets.Length > 0 ? widgets[0].alpha : 0f;
		comp.to = alpha;
		if (duration <= 0f) comp.Update();
		return comp;
	}
}
