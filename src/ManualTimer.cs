using UnityEngine;

/// <summary>
/// A countdown driven by Update calls; when it runs out it stops and calls OnTimerFinished once.
/// </summary>
public class ManualTimer
{
	public System.Action OnTimerFinished;

	private float m_duration;
	private float m_elapsed;
	private bool m_running;

	/// <summary>
	/// True while the timer is counting.
	/// </summary>
	public bool IsTimer
	{
		get { return m_running; }
	}

	/// <summary>
	/// (Re)starts the countdown of duration seconds.
	/// </summary>
	public void Start(float duration)
	{
		m_duration = duration;
		m_elapsed = 0f;
		m_running = true;
	}

	/// <summary>
	/// Stops without calling OnTimerFinished.
	/// </summary>
	public void Stop()
	{
		m_running = false;
	}

	public void Update(float deltaTime)
	{
		if (!m_running)
		{
			return;
		}
		m_elapsed += deltaTime;
		if (m_elapsed >= m_duration)
		{
			// Stopped before the call, so the callback may start the timer again.
			m_running = false;
			if (OnTimerFinished != null)
			{
				OnTimerFinished();
			}
		}
	}

	/// <summary>
	/// The elapsed part of the duration, 0 to 1.
	/// </summary>
	public float GetProgress()
	{
		if (m_duration <= 0f)
		{
			return 1f;
		}
		return Mathf.Clamp01(m_elapsed / m_duration);
	}
}
