// Stands in for NGUI's UIDragPanelContents: passes drags on its collider to the draggable panel; nothing drags here.
using UnityEngine;

public class UIDragPanelContents : MonoBehaviour
{
}
