/*
 * Spins three parts about z. innerB turns opposite to outer, and innerC turns at twice the
 * magnitude in the positive direction whatever the sign of speed.
 */
using UnityEngine;

public class GE_MachineWheel : MonoBehaviour {
public GameObject outer;
public GameObject innerB;
public GameObject innerC;
public float speed = -0.25f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	if(Time.timeScale == 0){return;}
    // adjust is 1 at 60 fps and 2 at 30 fps, multiplied by timeScale, so the turn per second stays
    // constant.
    float adjust = Time.unscaledDeltaTime / 0.0166666675f;
    adjust *= Time.timeScale;
    
   
   outer.transform.Rotate(0,0,speed*adjust);
   innerB.transform.Rotate(0,0,-speed*adjust);
   innerC.transform.Rotate(0,0,Mathf.Abs(speed*2)*adjust);
   
	}
}
