/*
 * Adds two enums to GameEngine: performance levels, with int constants full = 0, medium = 1 and
 * low = 2, and seven terrain styles.
 */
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
	public const int HIGH_PERFORMANCE = (int)performanceID.full;
	public const int MED_PERFORMANCE = (int)performanceID.medium;
	public const int LOW_PERFORMANCE = (int)performanceID.low;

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
