// Stands in for NGUI's UIRoot: the top of the UI; its rectangle is the screen, one UI unit a pixel.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
}
