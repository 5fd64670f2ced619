using UnityEngine;

/// <summary>
/// Small maths helpers: timed interpolation of a float, frame-rate independent smoothing, angle wrapping.
/// </summary>
public static class MathUtil
{
	/// <summary>
	/// Curves for InterpFloat: EASE_FROM starts slowly, EASE_TO arrives slowly, EASE_BETWEEN does both.
	/// </summary>
	public enum EInterpType
	{
		INTERP_TYPE_LINEAR,
		INTERP_TYPE_EASE_FROM,
		INTERP_TYPE_EASE_TO,
		INTERP_TYPE_EASE_BETWEEN,
	}

	/// <summary>
	/// A float that moves from its value to a target over a time, driven by Update calls.
	/// It is done when it has no interpolation running (also before the first InterpTo).
	/// </summary>
	public class InterpFloat
	{
		private float m_value;
		private float m_from;
		private float m_to;
		private float m_duration;
		private float m_elapsed;
		private bool m_done = true;
		private EInterpType m_type;

		public InterpFloat() : this(0f, EInterpType.INTERP_TYPE_LINEAR)
		{
		}

		public InterpFloat(float value, EInterpType type)
		{
			m_value = value;
			m_type = type;
		}

		/// <summary>
		/// Sets the value at once and stops any interpolation.
		/// </summary>
		public void Set(float value)
		{
			m_value = value;
			m_to = value;
			m_done = true;
		}

		public float Get()
		{
			return m_value;
		}

		public bool IsDone()
		{
			return m_done;
		}

		/// <summary>
		/// Starts moving from the current value to target over time seconds with this float's curve.
		/// </summary>
		public void InterpTo(float target, float time)
		{
			m_from = m_value;
			m_to = target;
			m_duration = time;
			m_elapsed = 0f;
			m_done = false;
			if (time <= 0f)
			{
				Finish();
			}
		}

		public void InterpTo(float target, float time, EInterpType type)
		{
			m_type = type;
			InterpTo(target, time);
		}

		public void Update(float deltaTime)
		{
			if (m_done)
			{
				return;
			}
			m_elapsed += deltaTime;
			if (m_elapsed >= m_duration)
			{
				Finish();
				return;
			}
			m_value = Mathf.Lerp(m_from, m_to, GetSmoothedTime01());
		}

		/// <summary>
		/// The elapsed part of the interpolation, 0 to 1, bent by the curve; 1 when done.
		/// </summary>
		public float GetSmoothedTime01()
		{
			if (m_done)
			{
				return 1f;
			}
			float t = Mathf.Clamp01(m_elapsed / m_duration);
			switch (m_type)
			{
				case EInterpType.INTERP_TYPE_EASE_FROM:
					return t * t;
				case EInterpType.INTERP_TYPE_EASE_TO:
					return 1f - (1f - t) * (1f - t);
				case EInterpType.INTERP_TYPE_EASE_BETWEEN:
					return t * t * (3f - 2f * t);
				default:
					return t;
			}
		}

		private void Finish()
		{
			m_value = m_to;
			m_done = true;
		}

		public static implicit operator float(InterpFloat interp)
		{
			return interp.m_value;
		}
	}

	/// <summary>
	/// Moves from towards to by a part that depends on speed and the frame time, so the approach
	/// looks the same at any frame rate; maxFraction caps the part taken in one step.
	/// </summary>
	public static Vector3 SmoothTo(Vector3 from, Vector3 to, float speed, float deltaTime, float maxFraction = 1f)
	{
		float fraction = Mathf.Min(1f - (float)System.Math.Exp(-speed * deltaTime), maxFraction);
		return Vector3.Lerp(from, to, fraction);
	}

	/// <summary>
	/// The same angle in degrees within (-180, 180].
	/// </summary>
	public static float WrapDegrees(float degrees)
	{
		degrees %= 360f;
		if (degrees > 180f)
		{
			degrees -= 360f;
		}
		else if (degrees <= -180f)
		{
			degrees += 360f;
		}
		return degrees;
	}
}
