/*
 * Bobs the billboard and fades its two particle systems in step with the bob. At start it picks a
 * region of the screen texture by offsetting the UVs of the child named "floatingBillboardScreen".
 * The bob is not frame-rate adjusted.
 */
using UnityEngine;

public class GE_FloatingBillboard : GE_SceneryObj {
float sin;
float sinF = 0.015f;
float sinA = 0.010f;
public ParticleSystem psysA;
public ParticleSystem psysB;
public GameObject screen;
public int boardID;

	// Use this for initialization
	void Start () {
	// A random starting phase keeps billboards from bobbing in unison.
	sin = Random.Range(0f,10f);
	updateScreenWithBoardID(boardID);
	}
	
	/// <summary>
	/// Odd IDs shift x by 0.5, and ID/2 picks a -0.25 step in y. For example, ID 5 gives x+0.5 and
	/// y-0.5. ID 0 returns early. Other IDs log a warning and keep the UVs unchanged. Offsets add
	/// to the current UVs, so calling this again shifts them further.
	/// </summary>
	public void updateScreenWithBoardID(int inID){
	
	if(inID == 0){return;}
	
	foreach(Transform child in transform){
	    if(child.gameObject.name == "floatingBillboardScreen"){
        Mesh mesh = child.GetComponent<MeshFilter>().mesh;

        if (mesh)
        {

            Vector2[] newUVs = new Vector2[mesh.vertexCount];
            for (int i = 0; i < mesh.vertexCount; i++)
            {
                newUVs[i] = mesh.uv[i];
                
                switch(inID){
                case 0:
                break;
                case 1:
                newUVs[i].x += 0.5f;
                break;
                
                case 2:
                newUVs[i].y += -0.25f;
                break;
               
                case 3:
                newUVs[i].x += 0.5f;
                newUVs[i].y += -0.25f;
                break;
                
                case 4:
                newUVs[i].y += -0.5f;
                break;
                
                case 5:
                newUVs[i].x += 0.5f;
                newUVs[i].y += -0.5f;
                break;
                
                case 6:
                newUVs[i].y += -0.75f;
                break;
                
                case 7:
                newUVs[i].x += 0.5f;
                newUVs[i].y += -0.75f;
                break;
                
                default:
                Debug.Log("### WARNING: billbaord is set to an ID that doesn't exist ("+inID+")");
                break;
                
                }

            }
            mesh.uv = newUVs; 
        }
	
	
	
	    }

	}
	
	
	}
	
	// Update is called once per frame
	void Update () {

	// Each frame adds sin×0.01 to the height, so the position itself swings by about 0.01/0.015 ≈
	// 0.67 units around its base.
	sin+=sinF;
	transform.position = new Vector3(transform.position.x,transform.position.y+Mathf.Sin(sin)*sinA,transform.position.z);
	
	// The sine stays above -0.5 for about two thirds of a cycle. During that time emission moves
	// 10% of the way toward 10 each frame. Otherwise it drops by 10% per frame.
	if(Mathf.Sin(sin) > -0.5f){
	psysA.emissionRate+= (10-psysA.emissionRate)*0.1f;
	psysB.emissionRate+= (10-psysB.emissionRate)*0.1f;
	}else{
	psysA.emissionRate *= 0.9f;
	psysB.emissionRate *= 0.9f;
	}
	}
}
