// Stands in for NGUI's UITexture: a widget that shows a whole texture; Engine.Dump shows its name.
using UnityEngine;
using UnityEngine.Internal;

public class UITexture : UIWidget, IDescribed
{
	public Texture mainTexture;

	public string Describe() { return mainTexture != null ? "texture " + mainTexture.name : null; }
}
