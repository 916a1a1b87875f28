using UnityEngine;

public class Ui3dBuggyView : MonoBehaviour
{
	// the buggy the hangar shows, while visible
	public bool visible = false;
	public ShopVehicleConfig.eType buggyType;

	public void ShowBuggy (ShopVehicleConfig.eType type)
	{
		buggyType = type;
		visible = true;
	}

	public void Hide ()
	{
		visible = false;
	}
}
