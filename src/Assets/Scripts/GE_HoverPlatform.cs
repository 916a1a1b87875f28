/*
 * Holds a rigidbody near its spawn point with spring-like forces. It damps fast vertical and spin
 * motion. Jet emission grows with how far the platform sags below its spawn height.
 */
using UnityEngine;

public class GE_HoverPlatform : MonoBehaviour {
private float spawnX;
private float spawnY;
private Rigidbody rb;
public ParticleSystem pJetA;
public ParticleSystem pJetB;
	// Use this for initialization
	void Start () {
	spawnX = transform.position.x;
	spawnY = transform.position.y;
	rb = GetComponent<Rigidbody>();
	rb.drag = 0.33f;
	}
	
	// Update is called once per frame
	void Update () {

    if(Time.timeScale == 0){return;}
    float adjust = Time.unscaledDeltaTime / 0.0166666675f;
    adjust *= Time.timeScale;
    
    
    float baseEmission = 7f;
    float addedEmission = (spawnY - transform.position.y)*200f;
    // Lift is applied only below spawnY+0.5. It is proportional to spawnY minus height, so between
    // spawnY and spawnY+0.5 it pulls downward.
    if(transform.position.y < spawnY + 0.5f){
    rb.AddForce(new Vector3(0,(spawnY - transform.position.y)*rb.mass*18f*adjust,0));
    }
    rb.AddForce(new Vector3(-(transform.position.x-spawnX)*0.5f*rb.mass*adjust,0,0));
    
    if(Mathf.Abs(rb.velocity.y) > 2)
    rb.AddForce(new Vector3(0,(-rb.velocity.y*(rb.mass*0.5f)*adjust),0));
    
    // rotation.z is the quaternion's z component, not an angle in degrees.
    rb.AddTorque(new Vector3(0,0,(-transform.rotation.z*(rb.mass*80))*adjust));
    if(Mathf.Abs(rb.angularVelocity.z) > 1.5f)
    rb.AddTorque(new Vector3(0,0,(-rb.angularVelocity.z)*adjust*0.5f));
    
    
    // For example, sagging 0.1 below spawn gives 20. Emission never falls below 7 and is capped at
    // 50.
    if(addedEmission > 0){
    if(addedEmission > baseEmission){
    baseEmission = addedEmission;
    }
    }
    
    
    if(baseEmission > 50){
    baseEmission = 50;
    }
    
    
    
    if(pJetA){pJetA.emissionRate = baseEmission;}
    if(pJetB){pJetB.emissionRate = baseEmission;}
	}
}
