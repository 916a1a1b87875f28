/*
 * Component whose Start and Update are empty; it holds no data.
 */
using System.Xml.Serialization;
using UnityEngine;

public class GEData_CoinArrangement : MonoBehaviour {

	void Start () {
	
	}
	

	void Update () {
	
	}
}
