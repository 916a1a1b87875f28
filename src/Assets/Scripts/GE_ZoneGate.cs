using UnityEngine;

/// <summary>
/// Only holds the hasPopped flag; this class neither sets nor reads it.
/// </summary>
public class GE_ZoneGate : MonoBehaviour {
public bool hasPopped;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
