/*
 * Holds a rigidbody object in the z = 0 plane and bounces it off unclamped terrain. When its
 * bottom (y − radius) dips below GameEngine's world height at its x, it pushes against the current
 * velocity and snaps the object back onto the surface.
 */
using System.Xml.Serialization;
using UnityEngine;


public class GE_BouncingThing : MonoBehaviour
{
	private Rigidbody rb;
	
	public float vx;
	public float vy;

	public float radius = 0.5f;

	void Start ()
	{
		rb = (Rigidbody)GetComponent (typeof(Rigidbody));
	}
	
	void Update ()
	{
		
		if (rb != null){
			
			
			float oldVY = rb.velocity.y;


			//factor in clamped terrain here!
			if (!GameEngine.instance.checkTMClampedAtX (transform.position.x)){

				if (transform.position.y - radius < GameEngine.instance.getWorldHeightAtX (transform.position.x)){
					
					//zero out x movement
					if (rb.velocity.y < 0){
						rb.AddForce(new Vector3(-rb.velocity.x * 1.5f * rb.mass, -rb.velocity.y * rb.mass));
					}
					
					//vertical bounce
					rb.AddForce (new Vector3(-rb.velocity.x * 1.5f * rb.mass, -rb.velocity.y + (Mathf.Abs (oldVY * 0.75f * rb.mass) )));


					transform.position = new Vector3 (transform.position.x, GameEngine.instance.getWorldHeightAtX (transform.position.x) + radius, 0);
				}

			}
			
		}

		// Runs every frame, even without a rigidbody.
		transform.position = new Vector3 (transform.position.x, transform.position.y, 0);
		
	}
}
