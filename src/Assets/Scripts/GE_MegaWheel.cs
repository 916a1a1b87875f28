/*
 * Spins four parts about z at fixed multiples of speed, scaled to frame rate.
 */
using UnityEngine;

public class GE_MegaWheel : MonoBehaviour {
public GameObject outer;
public GameObject innerA;
public GameObject innerB;
public GameObject innerC;
public GameObject cap1;
public GameObject cap2;
public GameObject cap3;
public GameObject cap4;
public float speed = -1.0f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	if(Time.timeScale == 0){return;}
    float adjust = Time.unscaledDeltaTime / 0.0166666675f;
    adjust *= Time.timeScale;
    
   
   // With the default speed of -1, each 60 fps frame turns outer and innerB -0.25°, innerA +0.75°
   // and innerC +1°.
   outer.transform.Rotate(0,0,speed*0.25f*adjust);
   innerA.transform.Rotate(0,0,speed*-0.75f*adjust);
   innerB.transform.Rotate(0,0,speed*0.25f*adjust);
   innerC.transform.Rotate(0,0,-speed*adjust);
   
	}
}
