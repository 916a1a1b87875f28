// Stands in for NGUI's UIFont: a font that labels are given; no glyphs here.
using UnityEngine;

public class UIFont : MonoBehaviour
{
}
