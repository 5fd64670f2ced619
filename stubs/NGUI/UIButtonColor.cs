// Stands in for NGUI's UIButtonColor: the button's state (normal, pressed, disabled) and the colour
// it gives the widget on its object for each state.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Pressed, Disabled }

	public Color hover = new Color(0.9f, 0.8f, 0.6f);
	public Color pressed = new Color(0.7f, 0.65f, 0.5f);
	public Color disabledColor = Color.grey;
	Color m_defaultColor;
	bool m_defaultKnown;
	State m_state;

	/// <summary>The normal colour: the widget's own colour unless set.</summary>
	public Color defaultColor
	{
		get
		{
			if (!m_defaultKnown)
			{
				UIWidget w = GetComponent<UIWidget>();
				m_defaultColor = w != null ? w.color : Color.white;
				m_defaultKnown = true;
			}
			return m_defaultColor;
		}
		set
		{
			m_defaultColor = value;
			m_defaultKnown = true;
		}
	}

	public State state { get { return m_state; } }

	public virtual bool isEnabled { get { return enabled; } }

	/// <summary>Takes the widget's colour as the normal one before any state changes it.</summary>
	void Awake()
	{
		defaultColor = defaultColor;
	}

	public virtual void SetState(State state, bool immediate)
	{
		m_state = state;
		UpdateColor(immediate);
	}

	/// <summary>Gives the widget the colour of the current state (at once; nothing is animated here).</summary>
	public void UpdateColor(bool instant)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w == null) return;
		switch (m_state)
		{
			case State.Pressed: w.color = pressed; break;
			case State.Disabled: w.color = disabledColor; break;
			default: w.color = defaultColor; break;
		}
	}

	/// <summary>Pressed while the finger is down, normal again when it lifts.</summary>
	void OnPress(bool isPressed)
	{
		if (isEnabled) SetState(isPressed ? State.Pressed : State.Normal, false);
	}
}
