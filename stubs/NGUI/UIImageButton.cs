// Stands in for NGUI's UIImageButton: a button drawn with sprites.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
}
