// Stands in for NGUI's EventDelegate: a method to call on an event, either a target behaviour's
// method by name (serialized, so prefabs set it as "path:Method") or a C# callback.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Internal;

[Serializable]
public class EventDelegate : IPrefabValue
{
	public delegate void Callback();

	public MonoBehaviour target;
	public string methodName;
	[NonSerialized] Callback m_callback;

	public EventDelegate() { }

	public EventDelegate(Callback call)
	{
		m_callback = call;
		target = call.Target as MonoBehaviour;
		methodName = call.Method.Name;
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
	}

	/// <summary>Calls the callback, else the target's method (public or not); false when there is none.</summary>
	public bool Execute()
	{
		if (m_callback != null)
		{
			m_callback();
			return true;
		}
		if (target == null || string.IsNullOrEmpty(methodName)) return false;
		MethodInfo method = Array.Find(Messages.Find(target.GetType(), methodName), m => m.GetParameters().Length == 0);
		if (method == null)
		{
			Debug.LogError("EventDelegate: " + target.GetType().Name + " has no method " + methodName + "()");
			return false;
		}
		Messages.Invoke(target, method, null);
		return true;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray())
			if (d != null) d.Execute();
	}

	/// <summary>"path:Method": the first behaviour on the object at the path that has the method.</summary>
	void IPrefabValue.Read(string text, Func<string, GameObject> find)
	{
		int colon = text.LastIndexOf(':');
		methodName = text.Substring(colon + 1);
		foreach (MonoBehaviour mb in find(text.Substring(0, colon)).GetComponents<MonoBehaviour>())
			if (Messages.Find(mb.GetType(), methodName).Length > 0)
			{
				target = mb;
				return;
			}
		throw new FormatException("no behaviour with a method " + methodName + " at " + text);
	}
}
