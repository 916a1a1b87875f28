using UnityEngine;

public class GE_DeathWheel : MonoBehaviour {
private float rx;
private Vector3 placed;

	// Use this for initialization
	void Start () {
	placed = transform.eulerAngles;
	}
	
	// Update is called once per frame
	void Update () {

	if(Time.timeScale == 0){return;}
    float adjust = Time.unscaledDeltaTime / 0.0166666675f;
    adjust *= Time.timeScale;
    
    // The wheel turns 0.25° per 60 fps frame about X, which is 15° a second, and keeps its placed
    // Y and Z angles.
    rx-= 0.25f*adjust;
    transform.rotation = Quaternion.Euler(new Vector3(rx,placed.y,placed.z));
	}
}
