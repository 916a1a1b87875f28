/*
 * An empty MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class GE_GhostCar : MonoBehaviour {

	void Start () {
	}
	
	void Update () {
	
	}
	
}
