// Stands in for NGUI's UIGrid: the parent of a list's items (the game places them itself).
using UnityEngine;

public class UIGrid : MonoBehaviour
{
}
