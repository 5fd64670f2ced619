using UnityEngine;

/// <summary>
/// Owns Time.timeScale: the game speed (slow motion, bullet time), which may blend to its target
/// in real time, and the pause, which stops time without losing that speed. A speed asked with a
/// lower priority than the one in force is ignored until the speed is back to normal.
/// </summary>
public class PauseManager : SingletonSpawningMonoBehaviour<PauseManager>
{
	public enum Priority
	{
		Low,
		High
	}

	private readonly MathUtil.InterpFloat _speed = new MathUtil.InterpFloat(1f, MathUtil.EInterpType.INTERP_TYPE_LINEAR);
	private Priority _priority = Priority.Low;
	private bool _paused;

	public void Pause()
	{
		_paused = true;
		Apply();
	}

	public void Unpause()
	{
		_paused = false;
		Apply();
	}

	public void SetGameSpeed(float speed)
	{
		SetGameSpeed(speed, Priority.Low);
	}

	public void SetGameSpeed(float speed, Priority priority)
	{
		SetGameSpeed(speed, priority, 0f, MathUtil.EInterpType.INTERP_TYPE_LINEAR);
	}

	/// <summary>Moves the game speed to the target over blendTime seconds of real time.</summary>
	public void SetGameSpeed(float speed, Priority priority, float blendTime, MathUtil.EInterpType type)
	{
		if (priority < _priority)
		{
			return;
		}
		_priority = speed == 1f ? Priority.Low : priority;
		if (blendTime > 0f)
		{
			_speed.InterpTo(speed, blendTime, type);
		}
		else
		{
			_speed.Set(speed);
		}
		Apply();
	}

	/// <summary>Back to normal speed, unless a higher priority holds the speed.</summary>
	public void ResetGameSpeed(Priority priority)
	{
		SetGameSpeed(1f, priority);
	}

	void Update()
	{
		if (!_speed.IsDone())
		{
			_speed.Update(RealtimeTime.deltaTime);
			Apply();
		}
	}

	private void Apply()
	{
		Time.timeScale = _paused ? 0f : _speed.Get();
	}
}
