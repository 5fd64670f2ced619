// Stands in for NGUI's UITweener and its TweenAlpha, TweenPosition, TweenRotation and TweenScale:
// while enabled a tween moves a value from `from` to `to` over `duration` seconds of game time
// (through animationCurve), once; at the end it turns itself off and calls onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	/// <summary>NGUI sends this message to an eventReceiver; the game sets none, so it is only held.</summary>
	public string callWhenFinished;
	float m_factor;
	float m_direction = 1f;

	void Update()
	{
		m_factor = Mathf.Clamp01(m_factor + (duration > 0f ? Time.deltaTime / duration : 1f) * m_direction);
		Sample(m_factor);
		if (m_direction > 0f ? m_factor < 1f : m_factor > 0f) return;
		enabled = false;
		EventDelegate.Execute(onFinished);
	}

	public void Play() { Play(true); }

	public void PlayForward() { Play(true); }

	public void PlayReverse() { Play(false); }

	/// <summary>Runs on from where it is, forward (towards `to`) or back.</summary>
	public void Play(bool forward)
	{
		m_direction = forward ? 1f : -1f;
		enabled = true;
	}

	/// <summary>Goes back to the start of the current direction and shows it.</summary>
	public void ResetToBeginning()
	{
		m_factor = m_direction < 0f ? 1f : 0f;
		Sample(m_factor);
	}

	void Sample(float factor)
	{
		OnUpdate(animationCurve != null ? animationCurve.Evaluate(factor) : factor);
	}

	/// <summary>Shows the value at this point, 0 being `from` and 1 `to`.</summary>
	protected abstract void OnUpdate(float t);
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	/// <summary>Fades the widget on the object, else its panel.</summary>
	protected override void OnUpdate(float t)
	{
		float a = from + (to - from) * t;
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.alpha = a;
		else
		{
			UIPanel p = GetComponent<UIPanel>();
			if (p != null) p.alpha = a;
		}
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float t) { transform.localPosition = from + (to - from) * t; }
}

/// <summary>Turns through the Euler angles in between, so it can spin more than a full turn.</summary>
public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float t) { transform.localRotation = Quaternion.Euler(from + (to - from) * t); }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float t) { transform.localScale = from + (to - from) * t; }
}
