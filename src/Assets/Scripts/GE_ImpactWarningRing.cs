/*
 * Grows a ring from a tiny scale, adding an extra 0.03 each Update, regardless of frame time,
 * while the scale is under 0.4. It flickers its first child during the last 40 frames of its
 * lifespan, then deactivates itself.
 */
using System.Xml.Serialization;
using UnityEngine;


public class GE_ImpactWarningRing : MonoBehaviour
{
	public float lifespan = 200f;

	private GameObject inner;
	private bool flicker;

	public float expScale = 0.005f;

	void Start ()
	{
		
		inner = transform.GetChild (0).gameObject;
		
		transform.localScale = new Vector3 (expScale, expScale, expScale);
	}
	
	void Update ()
	{

		if(Time.timeScale == 0f) {
			return;
		}

		
		float spd = Time.unscaledDeltaTime / 0.016666668f;
		spd *= Time.timeScale;
		
		// Caps a long frame at 2.5 frame units so that growth and countdown don't jump.
		if (spd > 2.5f){
			spd = 2.5f;
		}
		
		if (expScale < 0.4f){
			expScale += 0.03f;
		}
		
		expScale += (0.01f) * spd;
		
		transform.localScale = new Vector3 (expScale, expScale, expScale);
		
		
		
		lifespan -= spd;
		
		if (lifespan < 40f){
			
			inner.SetActive (flicker);
			flicker = !flicker;
		}
		
		if (lifespan < 0f){
			gameObject.SetActive (false);
		}
	}
}
