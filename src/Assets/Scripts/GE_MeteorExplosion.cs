/*
 * Emits a particle burst for its first frames. It dims and shrinks its light until the light is
 * destroyed, and removes itself once lifespan frames have passed (180 is about 3 s at 60 fps).
 */
using UnityEngine;

public class GE_MeteorExplosion : MonoBehaviour {
public Light blastLight;
public ParticleSystem pSystem;
private bool pRateBuffer;
public float lifespan = 180;

	// Use this for initialization
	void Start () {
	pSystem.emissionRate = 100;  
    pSystem.startLifetime = lifespan/60f;
	
	}
	
	// Update is called once per frame
	void Update () {

	 if(Time.timeScale == 0){return;}
	
    float adjust = Time.unscaledDeltaTime / 0.0166666675f;
    adjust *= Time.timeScale;
    // The clamp stops a long frame from cutting the effect short.
    if(adjust > 2.5f){adjust = 2.5f;}
    lifespan -= adjust;
    
    // The first Update only sets the flag, and the second sets emission to 0, so the burst lasts
    // until then.
    if(pRateBuffer){
    pSystem.emissionRate = 0;
    }else{
    pRateBuffer = true;
    }
    
    if(blastLight != null){
    blastLight.range  -= adjust;
    blastLight.intensity -= 0.1f*adjust;
    if(blastLight.intensity < 0.01f){Destroy(blastLight); blastLight = null;}
    }
    
	if(lifespan < 0){Destroy(gameObject);}
	}
	

}
