// Stands in for NGUI's UIRoot: the top of the UI; its rectangle is the screen, one UI unit a pixel.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	/// <summary>The UI's objects are on the UI layer, as NGUI puts them, so world raycasts pass them by.</summary>
	void Awake()
	{
		NGUITools.SetLayer(gameObject, NGUITools.UILayer);
	}
}
