/*
 * Plays a one-shot burst on a mesh. Start records the first positions of vertices 1, 3 and 4 and
 * halves the scale. Each frame, animVerts grows the object about 7% per 60 fps frame and slides
 * those vertices in x and z from their start toward vertices 2, 0 and 5. It destroys the object
 * once progress passes 0.95.
 */
using System.Xml.Serialization;
using UnityEngine;

public class GE_CoinCollectFX : MonoBehaviour
{
	Vector3[] vArray;
	
	float animProgress;
	
	Mesh mesh;
	
	Vector3 inner1;
	Vector3 inner2;
	Vector3 inner3;

 

	void Start ()
	{		
		mesh = GetComponent<MeshFilter>().mesh;

		inner1 = mesh.vertices [1];
		inner2 = mesh.vertices [3];
		inner3 = mesh.vertices [4];

		transform.localScale = new Vector3 (transform.localScale.x * (0.5f), transform.localScale.y * (0.5f), transform.localScale.z * (0.5f));


	}

	void animVerts(float dp) {
		
		// Progress closes 12.5% of the remaining gap per 60 fps frame (0 → 0.125 → 0.234), so it
		// passes 0.95 after about 23 frames.
		animProgress += (1-animProgress) * (0.125f*dp);
		
		if (vArray == null){
			vArray = new Vector3[mesh.vertexCount];
		}
		
		vArray = mesh.vertices;

		transform.localScale = new Vector3 (transform.localScale.x * (1+(0.07f*dp)), transform.localScale.y * (1+(0.07f*dp)), transform.localScale.z * (1+(0.07f*dp)));


		float iProgress = 1 - animProgress;
		
		vArray[1] = new Vector3 (vArray[2].x - (vArray[2].x - inner1.x)*iProgress, vArray[1].y, vArray[2].z - (vArray[2].z - inner1.z)*iProgress);
		vArray[3] = new Vector3 (vArray[0].x - (vArray[0].x - inner2.x)*iProgress, vArray[3].y, vArray[0].z - (vArray[0].z - inner2.z)*iProgress);
		vArray[4] = new Vector3 (vArray[5].x - (vArray[5].x - inner3.x)*iProgress, vArray[4].y, vArray[5].z - (vArray[5].z - inner3.z)*iProgress);
		
		
		mesh.vertices = vArray;
		
		
		if (animProgress > 0.95f){
			Destroy (gameObject);
		}
		

	}



	void Update ()
	{

		if(Time.timeScale == 0f) {
			return;
		}

		
		float spd = Time.unscaledDeltaTime / 0.016666668f;

		spd *= Time.timeScale;

		animVerts (spd);



	}
}
