/*
 * Draws editor gizmos: a wire frame of 1280×768 UI units, scaled by the scene's UIRoot scale, at
 * this object's position, with a small cube marking its centre.
 */
using UnityEngine;

[RequireComponent(typeof(UIDragPanelContents))]
[RequireComponent(typeof(BoxCollider))]


public class UiStateProduct : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	void OnDrawGizmos ()
	{
		float w = 1280f;
		float h = 768f;
		
		float scale = getUiRoot().gameObject.transform.localScale.x;
		
		Gizmos.color = ColorTools.HexToColor_24bit("60cf16");
		Gizmos.DrawWireCube(transform.position, new Vector3(w, h, 0)*scale);
		
		Gizmos.DrawCube(transform.position, Vector3.one * 0.08f);
	}
	
	/// <summary>
	/// Scans every GameObject in the scene and returns the first UIRoot found, or null.
	/// </summary>
	private UIRoot getUiRoot()
	{
		GameObject[] sceneObjects = (GameObject[]) GameObject.FindObjectsOfType(typeof(GameObject));
		
		foreach (GameObject obj in sceneObjects)  
		{  
			if(obj.GetComponent<UIRoot>())
			{
				return obj.GetComponent<UIRoot>();
			}
		}
		return null;
	}
	
}
