/*
 * While fuelled, it watches the buggy and refuels it once when the buggy passes a window just past
 * the gate, while pulsing a light. After depletion the light and holo screen fade. Four exit
 * effects stretch out, drift forward at speeds from the buggy's velocity and shrink until all are
 * hidden.
 */
using UnityEngine;

public class GE_RefuelGate : MonoBehaviour {
public bool hasFuel = true;
public Light flashingLight;
public GameObject holoScreen;
public GameObject iconScreen;
public GameObject exitFXA; 
  public GameObject exitFXB;
  public GameObject exitFXC;
  public GameObject exitFXD;
private float buggyVel;
/// <summary>
/// Pulse value; it resets to 2 whenever it falls below 0.1.
/// </summary>
private float lightP = 2f;
	// Use this for initialization
	void Start () {
	
	

   // A near-zero x scale hides the exit effects until deplete.
   exitFXA.transform.localScale = new Vector3(0.001f,1,1);
   exitFXB.transform.localScale = new Vector3(0.001f,1,1);
   exitFXC.transform.localScale = new Vector3(0.001f,1,1);
   exitFXD.transform.localScale = new Vector3(0.001f,1,1);
   
   // On low performance the light is destroyed. Later code checks flashingLight before using it.
   if(GameEngine.instance.currentPerformanceSetting == GameEngine.LOW_PERFORMANCE){
   Destroy(flashingLight);
   flashingLight = null;
   }
   
	}
	
	/// <summary>
	/// Stores 2% of the buggy's x velocity. For example, 20 gives 0.4, so the effects move 0.6,
	/// 0.48, 0.36 and 0.24 units per 60 fps frame.
	/// </summary>
	public void deplete(float inBVel){
	
   exitFXA.transform.localScale = new Vector3(1,1,1);
   exitFXB.transform.localScale = new Vector3(1,1,1);
   exitFXC.transform.localScale = new Vector3(1,1,1);
   exitFXD.transform.localScale = new Vector3(1,1,1);
   
    buggyVel = inBVel * 0.02f;
	
	hasFuel = false;
	
	
	
	}
	
	
	// Update is called once per frame
	void Update () {
	
   
    // There is no pause return here. adjust is 0 when paused, but the light and holo fades use
    // fixed per-frame factors and keep going.
    float adjust = Time.unscaledDeltaTime / 0.0166666675f;
    adjust *= Time.timeScale;
    
   
   if(adjust > 2.5f){
   adjust = 2.5f;
   }

			if(hasFuel){
			MoonBuggy buggy = GameEngine.instance.getMoonBuggy();
			if(buggy != null){
			
			// The trigger zone is 3 to 5 units right of the gate and within 7.5 units vertically
			// of the buggy's y minus 0.5.
			if(buggy.transform.position.x > transform.position.x + 3){
			if(buggy.transform.position.x < transform.position.x + 5){
			                    if(Mathf.Abs(buggy.transform.position.y-0.5f - transform.position.y) < 7.5f){
                            // deplete clears hasFuel, so this check never runs again and each gate
                            // refuels only once.
                            deplete(buggy.rb.velocity.x);
                            buggy.refuel();
                           
                           }
			
			
			}
			
			
			}
			
			
			lightP = MathLib.deltaDecay(lightP,0.9f,adjust);
			if(lightP < 0.1f){
			lightP = 2f;
			}
			
			if(flashingLight){
            flashingLight.intensity = lightP;
            }
			
			}
			}else{
			
			if(flashingLight){
			
			// The light loses 10% per frame and snaps to 0 below 0.1.
			flashingLight.intensity = flashingLight.intensity * 0.9f;
			if(flashingLight.intensity < 0.1f){
			flashingLight.intensity = 0;
			}
			
			}
			
			// The holo screen scale drops 10% per frame. From 1 it falls below 0.1 after about 22
			// frames, then the screen is hidden.
			holoScreen.transform.localScale = new Vector3(holoScreen.transform.localScale.x*0.9f,holoScreen.transform.localScale.y*0.9f,holoScreen.transform.localScale.z*0.9f);
            if(holoScreen.transform.localScale.x < 0.1f){
            holoScreen.SetActive(false);
            }
			
			exitFXA.transform.position = new Vector3(exitFXA.transform.position.x+(buggyVel*1.5f)*adjust,exitFXA.transform.position.y,exitFXA.transform.position.z);
exitFXB.transform.position = new Vector3(exitFXB.transform.position.x+(buggyVel*1.2f)*adjust,exitFXB.transform.position.y,exitFXB.transform.position.z);
exitFXC.transform.position = new Vector3(exitFXC.transform.position.x+(buggyVel*0.9f)*adjust,exitFXC.transform.position.y,exitFXC.transform.position.z);
exitFXD.transform.position = new Vector3(exitFXD.transform.position.x+(buggyVel*0.6f)*adjust,exitFXD.transform.position.y,exitFXD.transform.position.z);

// Each x scale goes through deltaDecay with its own factor. y and z are fixed, so A is thinnest
// and D thickest.
float a = MathLib.deltaDecay(exitFXA.transform.localScale.x,0.85f,adjust);
float b = MathLib.deltaDecay(exitFXB.transform.localScale.x,0.9f,adjust);
float c = MathLib.deltaDecay(exitFXC.transform.localScale.x,0.94f,adjust);
float d = MathLib.deltaDecay(exitFXD.transform.localScale.x,0.97f,adjust);

exitFXA.transform.localScale = new Vector3(a,0.55f,0.55f);
exitFXB.transform.localScale = new Vector3(b,0.75f,0.75f);
exitFXC.transform.localScale = new Vector3(c,0.9f,0.9f);
exitFXD.transform.localScale = new Vector3(d,1f,1f);

    // Only D's scale is tested, and all four effects are hidden together.
    if(exitFXD.transform.localScale.x < 0.025f){
    exitFXA.SetActive(false);
    exitFXB.SetActive(false);
    exitFXC.SetActive(false);
    exitFXD.SetActive(false);
    }


			}
	
	}
}
