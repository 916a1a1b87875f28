/*
 * When Init is called, sets the UILabel on the same object to the uppercased text for translateId,
 * and marks the objects that have an id with an editor gizmo icon.
 */
using UnityEngine;

public class TranslateLabel : MonoBehaviour {

	public string translateId = string.Empty;
	
	public void Init()
	{
		UILabel lab = transform.GetComponent<UILabel>();
		lab.text = Translate.Get(translateId);
	}
	
	void OnDrawGizmos()
	{
		if(translateId != string.Empty)
		{
			Gizmos.DrawIcon(transform.position,"iconTranslate.png");
		}
	}
}
