/*
 * Splits a mesh into one child object per triangle so that the ball can be shattered with physics
 * and rebuilt. Start builds the faces and hides the original renderer. Reset returns every face to
 * its stored local pose and makes it kinematic again. Explode resets first and then throws the
 * faces out from the ball's start position. Update drifts and wobbles the ball around that start
 * position with sine curves offset by a random seed for each ball.
 */
using UnityEngine;


public class SpaceBall : MonoBehaviour
{
	GameObject[] goFaces;
	Vector3[] posLocal;
	Vector3 position;
	float seed;
	
	public void Start ()
	{
		position = new Vector3(transform.position.x,transform.position.y,transform.position.z);
		seed = Random.value;
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		Material material = GetComponent<MeshRenderer>().material;
		int nrFaces = mesh.triangles.Length / 3;
		float meshScale = transform.localScale.x;
		goFaces = new GameObject[nrFaces];
		posLocal = new Vector3[nrFaces];
		
		for (int iFace = 0; iFace < nrFaces; iFace++) {
			
			GameObject kid = new GameObject("f"+iFace);
			kid.transform.position = position;
			kid.transform.parent = transform;
			posLocal[iFace] = kid.transform.localPosition;
			kid.layer = gameObject.layer;
			goFaces[iFace] = kid;
			
			MeshFilter meshFilter = kid.AddComponent<MeshFilter>();
			Vector3[] verts = new Vector3[3];
			// Each triangle becomes its own object with three vertices scaled by the x scale only,
			// copied normals and zero UVs. Faces start kinematic, so they move with the floating
			// ball.
			verts[0] = mesh.vertices[mesh.triangles[iFace * 3]] * meshScale;
			verts[1] = mesh.vertices[mesh.triangles[iFace * 3 + 1]] * meshScale;
			verts[2] = mesh.vertices[mesh.triangles[iFace * 3 + 2]] * meshScale;
			meshFilter.mesh.vertices = verts;
			meshFilter.mesh.triangles = new int[]{0,1,2};
			meshFilter.mesh.normals = new Vector3[]{mesh.normals[mesh.triangles[iFace * 3]], mesh.normals[mesh.triangles[iFace * 3 + 1]], mesh.normals[mesh.triangles[iFace * 3 + 2]]};
			meshFilter.mesh.uv = new Vector2[]{Vector2.zero,Vector2.zero,Vector2.zero};
			
			MeshRenderer meshRenderer = kid.AddComponent<MeshRenderer>();
			meshRenderer.material = material;
			
			Rigidbody rb = kid.AddComponent<Rigidbody>();
			rb.mass = 20;
			rb.isKinematic = true;
		}

		GetComponent<MeshRenderer>().enabled = false;
	}

	public void Reset ()
	{
		// goFaces stays null until Start has run, so a Reset call made earlier does nothing.
		if (goFaces != null) {
			int iFace = 0;
			foreach (GameObject f in goFaces) {
				f.rigidbody.isKinematic = true;
				f.transform.localPosition = posLocal[iFace];
				f.transform.localEulerAngles = Vector3.zero;
				iFace++;
			}
		}
	}

	public void Explode ()
	{
		Reset ();
		Debug.Log ("explode");

		foreach(GameObject f in goFaces) {
			
			f.rigidbody.isKinematic = false;
			
			// Each face gets a push of up to 3950 (40 to 79 times 50) along a random vector inside
			// the unit sphere. It also gets an explosion force of 100 with radius 20 and upward
			// modifier 80, plus a random torque.
			f.rigidbody.AddForceAtPosition (Random.insideUnitSphere * Random.Range (40, 80) * 50, position);
			f.rigidbody.AddExplosionForce (100, position, 20, 80);
			f.rigidbody.AddTorque (Random.insideUnitSphere * 40);
		}
		
		
	}
	
	void Update ()
	{ 
		//space float movement
		float x = SinCurve (7, seed * 3) * 0.04f;
		float y = SinCurve (8.8f, seed * 4 + 0.5f) * 0.03f;
		float z = SinCurve (9.5f, seed * 5 + 0.2f) * 0.025f;
		
		transform.position = new Vector3 (position.x + x, position.y + y, position.z + z);
		
		//space float rotation
		x = SinCurve (8.5f, seed * 4) * 2;
		y = SinCurve (5.8f, seed * 3) * 1.5f;
		z = SinCurve (9.5f, seed * 5) * 1;
		
		transform.localEulerAngles = new Vector3 (x, y, z);
	}

	private float SinCurve (float t, float off)
	{
		// Maps the time plus the offset onto a period of t seconds. For example, with t = 7, off =
		// 0 and time 3.5, the phase is π, sin is 0 and the result is -1.
		return (Mathf.Sin (((Time.time + off) % t) / t * Mathf.PI * 2f) - 0.5f) / 0.5f;
	}

}
