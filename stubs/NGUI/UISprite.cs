// Stands in for NGUI's UISprite: a widget that holds its atlas sprite's name and fill; Engine.Dump shows the name.
using UnityEngine;
using UnityEngine.Internal;

public class UISprite : UIWidget, IDescribed
{
	public string spriteName = "";
	float m_fillAmount = 1f;

	/// <summary>How much of a filled sprite shows, 0 to 1.</summary>
	public float fillAmount { get { return m_fillAmount; } set { m_fillAmount = Mathf.Clamp01(value); } }

	public string Describe() { return "sprite " + spriteName; }
}
