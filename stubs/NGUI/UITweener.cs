// Stands in for NGUI's UITweener, the base of the Tween* components: moves a value to its target over the duration, frame by frame, in real time (NGUI's ignoreTimeScale), so tweens run while the game is paused.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;

	float mFactor;
	float mTime;

	// Gets or adds the tween on go and starts it over; the caller sets from and to
	static protected T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null) comp = go.AddComponent<T>();
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mTime = Time.realtimeSinceStartup;
		comp.enabled = true;
		return comp;
	}

	// Also called by Begin when there is no duration, so the target is there at once
	protected void Update()
	{
		float time = Time.realtimeSinceStartup;
		mFactor = duration > 0f ? Mathf.Clamp01(mFactor + (time - mTime) / duration) : 1f;
		mTime = time;
		OnUpdate(mFactor);
		if (mFactor >= 1f) enabled = false;
	}

	abstract protected void OnUpdate(float factor);
}
