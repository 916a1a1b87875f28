using System.Xml.Serialization;
using UnityEngine;


public partial class GameEngine : CoreSystem
{

	//INITS
	public enum performanceID
	{
		full,
		medium,
		low
	}

	public enum terrainType
	{
		smoothEasy,
		bigHills,
		mediumHills,
		highRollers,
		lowRipples,
		hellaMountains,
		steepDownHill
	}

}
