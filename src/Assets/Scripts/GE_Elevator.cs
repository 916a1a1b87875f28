/*
 * Moves the platform up and down on a sine wave around its starting height. Each frame the phase
 * advances by a step scaled to frame rate.
 */
using UnityEngine;

public class GE_Elevator : MonoBehaviour {
public GameObject platform;
public float phaseOffset = 0f;

private float pSin;
private float pSinF = 0.00625f;
private float pSinA = 11.5f;
private float platFormY;

	// Use this for initialization
	void Start () {
	
	if(GameEngine.instance){
	// With no engine instance the phase starts at zero and phaseOffset is ignored.
	pSin = GameEngine.instance.worldPhase_s1+phaseOffset;
	}
   
 
    platFormY = platform.transform.position.y;
	}
	
	// Update is called once per frame
	void Update () {

    if(Time.timeScale == 0){return;}
    float adjust = Time.unscaledDeltaTime / 0.0166666675f;
    adjust *= Time.timeScale;
	
	pSin+=pSinF*adjust;
	
	// An amplitude of 11.5 gives 23 units of travel. At 60 fps the phase gains 0.00625 per frame,
	// so one cycle takes about 1005 frames.
	float ly = Mathf.Sin(pSin) * pSinA;
	platform.transform.position = new Vector3(platform.transform.position.x,platFormY+ly,platform.transform.position.z);
	
	}
}
