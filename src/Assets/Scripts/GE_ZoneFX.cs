/*
 * On start it stretches four exit effects to x scale 2, shrinks the whole object to 0.6 and takes
 * 2% of the buggy's x velocity. Each frame the effects drift forward at different multiples of
 * that speed and their x scales go through deltaDecay. The object is destroyed once exitFXD is
 * thin enough.
 */
using UnityEngine;
using System.Collections.Generic;



public class GE_ZoneFX : MonoBehaviour {
  public GameObject exitFXA; 
  public GameObject exitFXB;
  public GameObject exitFXC;
  public GameObject exitFXD;
private float buggyVel;
	private List<Transform> subObjects = new List<Transform>();
private List<float> xvel = new List<float>();

private float lifespan = 10 * 20;
private float baseVel = 1f;
	// Use this for initialization
	void Start () {

 exitFXA.transform.localScale = new Vector3(2,1,1);
 exitFXB.transform.localScale = new Vector3(2,1,1);
 exitFXC.transform.localScale = new Vector3(2,1,1);
 exitFXD.transform.localScale = new Vector3(2,1,1);

 
MoonBuggy buggy = GameEngine.instance.getMoonBuggy();
 if(buggy != null){
 // With no buggy, buggyVel stays 0 and the effects do not drift.
 buggyVel = buggy.rb.velocity.x * 0.02f;
 }
 
 transform.localScale = new Vector3(0.6f,0.6f,0.6f);
 

 
	}
	
	// Update is called once per frame
	void Update () {


  if(Time.timeScale == 0){return;}
    float adjust = Time.unscaledDeltaTime / 0.0166666675f;
    adjust *= Time.timeScale;
    lifespan-= adjust;
    
    

exitFXA.transform.position = new Vector3(exitFXA.transform.position.x+(buggyVel*1.5f)*adjust,exitFXA.transform.position.y,exitFXA.transform.position.z);
exitFXB.transform.position = new Vector3(exitFXB.transform.position.x+(buggyVel*1.2f)*adjust,exitFXB.transform.position.y,exitFXB.transform.position.z);
exitFXC.transform.position = new Vector3(exitFXC.transform.position.x+(buggyVel*0.9f)*adjust,exitFXC.transform.position.y,exitFXC.transform.position.z);
exitFXD.transform.position = new Vector3(exitFXD.transform.position.x+(buggyVel*0.6f)*adjust,exitFXD.transform.position.y,exitFXD.transform.position.z);

// All four use factor 0.98 and start at the same scale 2, so their results stay equal.
float a = MathLib.deltaDecay(exitFXA.transform.localScale.x,0.98f,adjust);
float b = MathLib.deltaDecay(exitFXB.transform.localScale.x,0.98f,adjust);
float c = MathLib.deltaDecay(exitFXC.transform.localScale.x,0.98f,adjust);
float d = MathLib.deltaDecay(exitFXD.transform.localScale.x,0.98f,adjust);


// Results are written crosswise (A's value to D, D's to A, and so on). Because the values are
// equal, this changes nothing unless the starting scales or factors differ.
exitFXD.transform.localScale = new Vector3(a,1f,1f);
exitFXC.transform.localScale = new Vector3(b,0.9f,0.9f);
exitFXB.transform.localScale = new Vector3(c,0.8f,0.8f);
exitFXA.transform.localScale = new Vector3(d,0.7f,0.7f);

    
    
    // Only D's x scale ends the effect, by destroying the whole object.
    if(exitFXD.transform.localScale.x < 0.025f){
    
    Destroy(gameObject);
    }

	}
	
	
}
