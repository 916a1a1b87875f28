// Stands in for NGUI's TweenRotation: tweens the local rotation.
using UnityEngine;

public class TweenRotation : UITweener
{
	/// <summary>
	/// NGUI keeps from and to as Euler-angle Vector3s; this stub keeps Quaternions.
	/// </summary>
	public Quaternion from;
	public Quaternion to;

	protected override void OnUpdate(float factor)
	{
		transform.localRotation = Quaternion.Slerp(from, to, factor);
	}

	static public TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		TweenRotation comp = Begin<TweenRotation>(go, duration);
		comp.from = go.transform.localRotation;
		comp.to = rot;
		if (duration <= 0f) comp.Update();
		return comp;
	}
}
