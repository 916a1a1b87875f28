/*
 * Drives the debris of a wreck made of seven piece objects. A caller passes one force to
 * applyForce, which looks up each piece's Rigidbody, pushes it with half that force scaled by its
 * mass, then adds a random push of up to 5 per axis, also halved and mass-scaled. Update counts
 * down the lifespan and destroys the object when it runs out.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;


public class GE_ExplodedBuggy : MonoBehaviour
{
	public GameObject piece1;
	public GameObject piece2;
	public GameObject piece3;
	public GameObject piece4;
	public GameObject piece5;
	public GameObject piece6;
	public GameObject piece7;

	private Rigidbody rb1;
	private Rigidbody rb2;
	private Rigidbody rb3;
	private Rigidbody rb4;
	private Rigidbody rb5;
	private Rigidbody rb6;
	private Rigidbody rb7;

	/// <summary>
	/// Counted in 60 fps frames, so 300 lasts about 5 seconds at timeScale 1; a timeScale of 0
	/// stops the countdown.
	/// </summary>
	private float lifespan = 300f;

	void Start ()
	{

	}

	public void applyForce(Vector3 force){

		// Looked up here rather than in Start, so a call made right after instantiation, before
		// Start runs, still finds them. Each piece needs a Rigidbody, or reading mass below
		// throws.
		rb1 = (Rigidbody)piece1.GetComponent(typeof(Rigidbody));
		rb2 = (Rigidbody)piece2.GetComponent(typeof(Rigidbody));
		rb3 = (Rigidbody)piece3.GetComponent(typeof(Rigidbody));
		rb4 = (Rigidbody)piece4.GetComponent(typeof(Rigidbody));
		rb5 = (Rigidbody)piece5.GetComponent(typeof(Rigidbody));
		rb6 = (Rigidbody)piece6.GetComponent(typeof(Rigidbody));
		rb7 = (Rigidbody)piece7.GetComponent(typeof(Rigidbody));

		// Since AddForce divides by mass, scaling by mass gives every piece the same velocity
		// change, half the given force.
		rb1.AddForce(force * rb1.mass * 0.5f);
		rb2.AddForce(force * rb2.mass * 0.5f);
		rb3.AddForce(force * rb3.mass * 0.5f);
		rb4.AddForce(force * rb4.mass * 0.5f);
		rb5.AddForce(force * rb5.mass * 0.5f);
		rb6.AddForce(force * rb6.mass * 0.5f);
		rb7.AddForce(force * rb7.mass * 0.5f);

		// Each axis gets its own random draw in −5..5, so each piece flies off in a different
		// direction.
		rb1.AddForce (new Vector3(UnityEngine.Random.Range(-5f,5f),UnityEngine.Random.Range(-5f,5f),UnityEngine.Random.Range(-5f,5f)) * rb1.mass * 0.5f);
		rb2.AddForce((new Vector3(UnityEngine.Random.Range(-5f,5f),UnityEngine.Random.Range(-5f,5f),UnityEngine.Random.Range(-5f,5f)) * rb2.mass * 0.5f));
		rb3.AddForce((new Vector3(UnityEngine.Random.Range(-5f,5f),UnityEngine.Random.Range(-5f,5f),UnityEngine.Random.Range(-5f,5f)) * rb3.mass * 0.5f));
		rb4.AddForce((new Vector3(UnityEngine.Random.Range(-5f,5f),UnityEngine.Random.Range(-5f,5f),UnityEngine.Random.Range(-5f,5f)) * rb4.mass * 0.5f));
		rb5.AddForce((new Vector3(UnityEngine.Random.Range(-5f,5f),UnityEngine.Random.Range(-5f,5f),UnityEngine.Random.Range(-5f,5f)) * rb5.mass * 0.5f));
		rb6.AddForce((new Vector3(UnityEngine.Random.Range(-5f,5f),UnityEngine.Random.Range(-5f,5f),UnityEngine.Random.Range(-5f,5f)) * rb6.mass * 0.5f));
		rb7.AddForce((new Vector3(UnityEngine.Random.Range(-5f,5f),UnityEngine.Random.Range(-5f,5f),UnityEngine.Random.Range(-5f,5f)) * rb7.mass * 0.5f));

	}
	
	void Update ()
	{

		if(Time.timeScale == 0f) {
			return;
		}

		// 1 at 60 fps and about 2 at 30 fps, scaled by timeScale.
		float spd = Time.unscaledDeltaTime / 0.016666668f;

		spd *= Time.timeScale;

		lifespan -= spd;

		if (lifespan < 0f){
			Destroy (gameObject);
		}
	}
}
