// Stands in for NGUI's UILabel: a widget that holds its text, font size and gradient; Engine.Dump shows the text.
using UnityEngine;
using UnityEngine.Internal;

public class UILabel : UIWidget, IDescribed
{
	public string text = "";
	public int fontSize = 16;
	public Color gradientBottom = Color.white;

	public string Describe() { return "label \"" + text + "\""; }
}
