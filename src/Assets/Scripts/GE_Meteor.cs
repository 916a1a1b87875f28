/*
 * Sets up a meteor's layer and physics at start. On any collision it asks the engine for an
 * explosion at its position, deactivates itself and sets hasCollidedEarly. checkEarlyContact
 * raycasts along trajectoryVec3 and stores where a ground warning could go.
 */
using UnityEngine;

public class GE_Meteor : MonoBehaviour {

public Vector2 trajectoryVec;
public Vector3 trajectoryVec3;
public float x;
public float y;
public float z;
public float speed;

public bool hasWarned;
public float groundTargetX;
public float groundTargetY;

public Vector3 customContactPoint;
public bool foundCustomContactWarning;

public bool hasCollidedEarly;

public bool isTargetingProceduralTM;

	// Use this for initialization
	void Start () {
	// Children get the same layer, so the whole meteor collides as one layer.
	gameObject.layer = 4;
	foreach(Transform child in transform){
	child.gameObject.layer = 4;
	}
	
	
	GetComponent<Rigidbody>().isKinematic = false;
	GetComponent<Rigidbody>().useGravity = false;
	
	}
	public GameObject groundWarning;
	
	/// <summary>
	/// Can be called repeatedly. Later calls do nothing once the warning is cleared.
	/// </summary>
	public void clearWarning(){
	if(groundWarning != null){
	Destroy(groundWarning);
	groundWarning = null;
	}
	 
	}
	
	void OnCollisionEnter(Collision collision) {
	
    GameEngine.instance.genExplosionAt(transform.position.x,transform.position.y,transform.position.z);
	gameObject.SetActive(false);
	
	hasCollidedEarly = true;
	}
	
	/// <summary>
	/// Covers a meteor that is already touching something. SetActive(false) stops further collision
	/// events.
	/// </summary>
	void OnCollisionStay(Collision collision) {
	
    GameEngine.instance.genExplosionAt(transform.position.x,transform.position.y,transform.position.z);
	gameObject.SetActive(false);
	hasCollidedEarly = true;
	}
	
	void OnDrawGizmos()
	{
	    Gizmos.DrawLine(transform.position,transform.position+trajectoryVec3*200);
	}
	
	public void checkEarlyContact(){
	RaycastHit hit;
	
			    // The mask has a single bit for the Default layer, so only Default colliders are
			    // hit within 300 units.
			    LayerMask mask = 1 << LayerMask.NameToLayer("Default");

	    if (Physics.Raycast(transform.position, trajectoryVec3, out hit, 300, mask))
	    {
        foundCustomContactWarning = true;
        Vector3 ccp = hit.point;
        // The hit point is lifted 0.5 so the warning sits just above the surface.
        ccp.y += 0.5f;
        customContactPoint = ccp;
        
        }else{
        foundCustomContactWarning = false;
        }
	
	
	}
	
	// Update is called once per frame
	void Update () {

    if(Time.timeScale == 0){return;}
    float adjust = Time.unscaledDeltaTime / 0.0166666675f;
    adjust *= Time.timeScale;
	
	}
}
