// Stands in for NGUI's UIButton: on a click it calls its onClick delegates with UIButton.current
// set to itself, unless it is disabled (component off or collider off); it shows normalSprite when normal.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
	/// <summary>The button whose onClick delegates are running.</summary>
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();
	string m_normalSprite;

	/// <summary>The sprite shown in the normal state: the sprite's own name unless set.</summary>
	public string normalSprite
	{
		get
		{
			if (m_normalSprite == null)
			{
				UISprite sprite = GetComponent<UISprite>();
				if (sprite != null) m_normalSprite = sprite.spriteName;
			}
			return m_normalSprite;
		}
		set
		{
			m_normalSprite = value;
			UISprite sprite = GetComponent<UISprite>();
			if (sprite != null && state == State.Normal) sprite.spriteName = value;
		}
	}

	public override bool isEnabled
	{
		get
		{
			if (!enabled || !gameObject.activeInHierarchy) return false;
			Collider c = GetComponent<Collider>();
			return c == null || c.enabled;
		}
	}

	public override void SetState(State state, bool immediate)
	{
		base.SetState(state, immediate);
		UISprite sprite = GetComponent<UISprite>();
		if (sprite != null && state == State.Normal && normalSprite != null) sprite.spriteName = normalSprite;
	}

	void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		try
		{
			EventDelegate.Execute(onClick);
		}
		finally
		{
			current = null;
		}
	}
}
