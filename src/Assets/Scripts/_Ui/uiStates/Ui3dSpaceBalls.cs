/*
 * Turns a child camera that shows a set of SpaceBall objects on or off, and puts every ball back
 * together whenever it is hidden.
 */
using UnityEngine;

public class Ui3dSpaceBalls : MonoBehaviour {
	
	public SpaceBall[] spaceBalls;
	Camera cam;
	
	void Start () {
		cam = transform.GetComponentInChildren<Camera>();
		Reset();
		Hide();
	}


	public void Reset(){
		foreach(SpaceBall s in spaceBalls){
			s.Reset();
		}
	}
	
	
	public void Show(){
		cam.enabled = true;
	}
	
	public void Hide(){
		Reset();
		cam.enabled = false;
	}
	
	
}
