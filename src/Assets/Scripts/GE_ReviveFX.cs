/*
 * Moves two sets of three rings apart, the upper ones up and the lower ones down. It shrinks ring
 * pairs A, B and C in staggered stages as lifespan runs out, then destroys itself after 100 units.
 */
using UnityEngine;

public class GE_ReviveFX : MonoBehaviour {
public GameObject upper_ringA;
public GameObject upper_ringB;
public GameObject upper_ringC;
public GameObject lower_ringA;
public GameObject lower_ringB;
public GameObject lower_ringC;
/// <summary>
/// lifespan is counted in 60 fps frame units via adjust.
/// </summary>
private float lifespan = 10*10;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	
	    if(Time.timeScale == 0){return;}
	
    float adjust = Time.unscaledDeltaTime / 0.0166666675f;
    adjust *= Time.timeScale;
    
    lifespan -= adjust;
    
    // These steps are per frame, not scaled by adjust. C moves four times as fast as A.
    upper_ringA.transform.Translate(new Vector3(0,0.01f,0));
    upper_ringB.transform.Translate(new Vector3(0,0.02f,0));
    upper_ringC.transform.Translate(new Vector3(0,0.04f,0));
    
    lower_ringA.transform.Translate(new Vector3(0,-0.01f,0));
    lower_ringB.transform.Translate(new Vector3(0,-0.02f,0));
    lower_ringC.transform.Translate(new Vector3(0,-0.04f,0));
    
    if(lifespan < 6*10){
    // Below 60 the scale is lifespan/60×0.5. For example, 30 gives 0.25.
    float ULE = lifespan/(6*10f)*0.5f;
    upper_ringA.transform.localScale = new Vector3(ULE,ULE,ULE);
    lower_ringA.transform.localScale = new Vector3(ULE,ULE,ULE);
    }
    
     if(lifespan < 4*10){
    // Scale starts here at 40/60×0.35 ≈ 0.23, so B snaps to that size when this branch first runs.
    float ULE = lifespan/(6*10f)*0.35f;
    upper_ringB.transform.localScale = new Vector3(ULE,ULE,ULE);
    lower_ringB.transform.localScale = new Vector3(ULE,ULE,ULE);
    }
    
     if(lifespan < 2*10){
    // C starts at 20/60×0.25 ≈ 0.083.
    float ULE = lifespan/(6*10f)*0.25f;
    upper_ringC.transform.localScale = new Vector3(ULE,ULE,ULE);
    lower_ringC.transform.localScale = new Vector3(ULE,ULE,ULE);
    }
    
    if(lifespan < 0){Destroy(gameObject);}
    
	}
}
