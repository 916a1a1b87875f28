/*
 * Tracks contact for the buggy's front body: collisions raise a timer, capped at 4, and
 * isColliding reports true above 2; after contact stops, the timer decays only once a 4-unit
 * buffer has run out.
 */
using UnityEngine;

public class GE_AssaultFront : MonoBehaviour {
	
	public Rigidbody rb;
	
	private float solidContactTimer;
	private float solidContactBuffer;
	
	protected float lastDeltaP = 1;
	
	public bool isColliding() {
		return (solidContactTimer > 2);
	}
	
	void OnCollisionEnter(Collision collision) {
		
	    solidContactBuffer = 4f;
		solidContactTimer += lastDeltaP;
		if(solidContactTimer > 4)
			solidContactTimer = 4;
	}
	
	void OnCollisionStay(Collision collision) {
		
	    solidContactBuffer = 4f;
		solidContactTimer += lastDeltaP;
		if(solidContactTimer > 4)
			solidContactTimer = 4;
	}
	
	private void  Update () {
		if(Time.timeScale == 0)
			return;
		
		float deltaP = Time.unscaledDeltaTime/0.01666666666f;
		deltaP *= Time.timeScale;
		lastDeltaP = deltaP;
		
		solidContactBuffer -= deltaP;
		// The timer stops decaying once it is at -1 or below.
		if(solidContactBuffer < 0 && solidContactTimer > -1)
		    solidContactTimer -= deltaP;
	}
}
