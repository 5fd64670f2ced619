// Stands in for NGUI's UIScrollBar: the game only holds a reference to one.
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
}
