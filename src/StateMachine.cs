using System.Collections.Generic;

/// <summary>
/// States of an owner, numbered; one is current at a time and gets Update each tick. A state
/// switches to another with SetState; the new state's Begin hears the previous one's number and
/// any reason given.
/// </summary>
public class StateMachine<T>
{
	public class State
	{
		internal StateMachine<T> m_machine;

		protected T Owner
		{
			get { return m_machine.m_owner; }
		}

		protected void SetState(int state, params object[] list)
		{
			m_machine.SetState(state, list);
		}

		public virtual void Begin(int previous)
		{
		}

		public virtual void Begin(int previous, params object[] list)
		{
			Begin(previous);
		}

		public virtual void Update()
		{
		}
	}

	private readonly T m_owner;
	private readonly Dictionary<int, State> m_states = new Dictionary<int, State>();
	private int m_current = -1;

	public StateMachine(T owner)
	{
		m_owner = owner;
	}

	/// <summary>
	/// The current state's number, -1 before the first SetState.
	/// </summary>
	public int CurrentState
	{
		get { return m_current; }
	}

	public void AddState(int id, State state)
	{
		state.m_machine = this;
		m_states[id] = state;
	}

	public void SetState(int id, params object[] list)
	{
		int previous = m_current;
		m_current = id;
		if (list.Length == 0)
		{
			m_states[id].Begin(previous);
		}
		else
		{
			m_states[id].Begin(previous, list);
		}
	}

	public void Update()
	{
		if (m_current >= 0)
		{
			m_states[m_current].Update();
		}
	}
}
