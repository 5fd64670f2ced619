// Stands in for NGUI's UISlider: a value from 0 to 1 that calls onChange when it changes and moves
// with a horizontal drag across its widget; alpha fades its widgets. Engine.Dump shows the value.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Internal;

public class UISlider : MonoBehaviour, IDescribed
{
	public List<EventDelegate> onChange = new List<EventDelegate>();
	float m_value = 1f;
	float m_alpha = 1f;

	public float value
	{
		get { return m_value; }
		set
		{
			float v = Mathf.Clamp01(value);
			if (v == m_value) return;
			m_value = v;
			EventDelegate.Execute(onChange);
		}
	}

	public float alpha
	{
		get { return m_alpha; }
		set
		{
			m_alpha = Mathf.Clamp01(value);
			foreach (UIWidget w in GetComponentsInChildren<UIWidget>()) w.alpha = m_alpha;
		}
	}

	void OnDrag(Vector2 delta)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null && w.width > 0) value += delta.x / w.width;
	}

	public string Describe() { return "slider " + m_value.ToString("0.##", CultureInfo.InvariantCulture); }
}
