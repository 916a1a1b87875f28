/*
 * Base for scenery holding an index and a frame ID defaulting to -1.
 */
using UnityEngine;

public class GE_SceneryObj : MonoBehaviour {
public int arrayIndex;
public int neededFrameID = -1;


}
