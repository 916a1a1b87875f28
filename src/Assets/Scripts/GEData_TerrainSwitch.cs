/*
 * Plain data holder for a slot position, a height offset and a terrain type number.
 */
using System.Xml.Serialization;
using UnityEngine;


public class GEData_TerrainSwitch
{

	public int slotX;

	public float heightOffset;
	
	public int terrainType;

	public GEData_TerrainSwitch ()
	{


	}

}
