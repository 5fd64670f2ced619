// Stands in for NGUI's UICenterOnChild (and the SpringPanel it starts): centres the scroll view above
// it on one of its children, springing there over a few frames of real time, and says which child
// is centred (onCenter at once, onFinished when the spring arrives).
using System;
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);
	public delegate void OnFinished();

	/// <summary>How fast the spring closes the gap: the part left after a second is e^-springStrength.</summary>
	public float springStrength = 8f;
	public OnCenterCallback onCenter;
	public OnFinished onFinished;

	GameObject m_centered;
	bool m_springing;
	Vector3 m_springTo;
	float m_springStrength;
	OnFinished m_springFinished;

	public GameObject centeredObject { get { return m_centered; } }

	UIScrollView ScrollView() { return NGUITools.FindInParents<UIScrollView>(gameObject); }

	/// <summary>Centres on the active child nearest the centre of the view.</summary>
	public void Recenter()
	{
		UIScrollView sv = ScrollView();
		if (sv == null || sv.panel == null) return;
		Vector3 centre = ViewCentre(sv);
		Transform closest = null;
		float best = float.MaxValue;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf) continue;
			float d = (child.position - centre).sqrMagnitude;
			if (d < best)
			{
				best = d;
				closest = child;
			}
		}
		CenterOn(closest);
	}

	public void CenterOn(Transform target)
	{
		UIScrollView sv = ScrollView();
		if (target != null && sv != null && sv.panel != null)
		{
			Transform st = sv.transform;
			Vector3 offset = st.InverseTransformPoint(target.position) - st.InverseTransformPoint(ViewCentre(sv));
			if (!sv.canMoveHorizontally) offset.x = 0f;
			if (!sv.canMoveVertically) offset.y = 0f;
			offset.z = 0f;
			m_springTo = st.localPosition - offset;
			m_springStrength = springStrength;
			m_springFinished = onFinished;
			m_springing = true;
			m_centered = target.gameObject;
		}
		else m_centered = null;
		if (onCenter != null) onCenter(m_centered);
	}

	internal void StopSpring() { m_springing = false; }

	static Vector3 ViewCentre(UIScrollView sv)
	{
		Vector3[] corners = sv.panel.worldCorners;
		return (corners[0] + corners[2]) * 0.5f;
	}

	void Update()
	{
		if (!m_springing) return;
		UIScrollView sv = ScrollView();
		if (sv == null)
		{
			m_springing = false;
			return;
		}
		Vector3 from = sv.transform.localPosition;
		float t = 1f - (float)Math.Exp(-m_springStrength * Time.unscaledDeltaTime);
		Vector3 to = Vector3.Lerp(from, m_springTo, t);
		if ((to - m_springTo).magnitude < 0.5f)
		{
			to = m_springTo;
			m_springing = false;
		}
		sv.MoveRelative(to - from);
		if (!m_springing && m_springFinished != null)
		{
			OnFinished finished = m_springFinished;
			m_springFinished = null;
			finished();
		}
	}
}
