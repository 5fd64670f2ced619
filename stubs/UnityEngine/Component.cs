// Stand-in for UnityEngine's Component, Behaviour and MonoBehaviour: the messages, Invoke and
// coroutines (yield null, WaitForSeconds in game time, WaitForEndOfFrame, AsyncOperation, nested).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Internal;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }

		public Camera camera { get { return m_gameObject.camera; } }

		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }

		internal override void DestroyNow() { Engine.DestroyComponent(this); }
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				Engine.EnabledChanged(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken, m_started, m_enableCalled;
		internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();
		internal readonly List<Engine.PendingInvoke> m_invokes = new List<Engine.PendingInvoke>();

		public static void print(object message) { Debug.Log(message); }

		public void Invoke(string methodName, float time)
		{
			m_invokes.Add(new Engine.PendingInvoke { method = methodName, at = Time.time + time });
			Engine.Track(this);
		}

		public void CancelInvoke() { m_invokes.Clear(); }

		public void CancelInvoke(string methodName) { m_invokes.RemoveAll(i => i.method == methodName); }

		/// <summary>
		/// Starts and advances the routine even when the object is inactive; Unity refuses that
		/// case and logs an error.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine(routine);
			m_coroutines.Add(c);
			Engine.Track(this);
			c.Advance();
			return c;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in m_coroutines) c.m_done = true;
			m_coroutines.Clear();
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_done;
		internal bool m_allowActivation = true;

		public bool isDone { get { return m_done; } }
		/// <summary>
		/// Reads 0.9 from the request on; Unity's value climbs from 0 while loading and only stops
		/// at 0.9 when activation is held back.
		/// </summary>
		public float progress { get { return m_done ? 1f : 0.9f; } }
		public bool allowSceneActivation { get { return m_allowActivation; } set { m_allowActivation = value; } }
	}

	/// <summary>A running coroutine: a stack of enumerators and what the top one waits for.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal bool m_done;
		object m_waitingOn;
		float m_resumeAt;

		internal Coroutine(IEnumerator routine)
		{
			m_stack.Push(routine);
		}

		internal bool WaitsForEndOfFrame { get { return m_waitingOn is WaitForEndOfFrame; } }

		internal bool Ready
		{
			get
			{
				switch (m_waitingOn)
				{
					case null: return true;
					case WaitForSeconds _: return Time.time >= m_resumeAt;
					case AsyncOperation op: return op.isDone;
					case Coroutine c: return c.m_done;
					default: return true;
				}
			}
		}

		/// <summary>Runs the coroutine to its next yield.</summary>
		internal void Advance()
		{
			while (!m_done)
			{
				IEnumerator top = m_stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e);
					more = false;
					m_stack.Clear();
				}
				if (!more)
				{
					if (m_stack.Count > 0) m_stack.Pop();
					if (m_stack.Count == 0) m_done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested)
				{
					m_stack.Push(nested);
					continue;
				}
				m_waitingOn = y;
				if (y is WaitForSeconds w) m_resumeAt = Time.time + w.m_seconds;
				return;
			}
		}
	}
}
