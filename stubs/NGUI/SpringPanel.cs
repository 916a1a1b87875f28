// Stands in for NGUI's SpringPanel: springs a draggable panel to a place after a drag; nothing drags here.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
}
