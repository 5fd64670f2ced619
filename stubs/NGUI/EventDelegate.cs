// Stands in for NGUI's EventDelegate: a method to call on an event, either a target behaviour's
// method by name (serialized, so prefabs set it as "path:Method", or "path:Method(argPath.member)" to
// pass the value of a field or property of a component at argPath, as NGUI's parameters do) or a C#
// callback.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Internal;

[Serializable]
public class EventDelegate : IPrefabValue
{
	public delegate void Callback();

	const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	public MonoBehaviour target;
	public string methodName;
	/// <summary>The one parameter's source: a component and the name of its field or property; none when null.</summary>
	public Component parameterObject;
	public string parameterMember;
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
		int count = parameterObject != null ? 1 : 0;
		MethodInfo method = Array.Find(Messages.Find(target.GetType(), methodName), m => m.GetParameters().Length == count);
		if (method == null)
		{
			Debug.LogError("EventDelegate: " + target.GetType().Name + " has no method " + methodName + " of " + count + " parameters");
			return false;
		}
		Messages.Invoke(target, method, count == 1 ? new[] { ParameterValue() } : null);
		return true;
	}

	object ParameterValue()
	{
		FieldInfo f = parameterObject.GetType().GetField(parameterMember, Members);
		return f != null ? f.GetValue(parameterObject) : parameterObject.GetType().GetProperty(parameterMember, Members).GetValue(parameterObject);
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray())
			if (d != null) d.Execute();
	}

	/// <summary>
	/// "path:Method": the first behaviour on the object at the path that has the method;
	/// "path:Method(argPath.member)" passes the member of the first component at argPath that has it.
	/// </summary>
	void IPrefabValue.Read(string text, Func<string, GameObject> find)
	{
		int open = text.IndexOf('(');
		if (open > 0 && text.EndsWith(")"))
		{
			string arg = text.Substring(open + 1, text.Length - open - 2);
			int dot = arg.LastIndexOf('.');
			parameterMember = arg.Substring(dot + 1);
			parameterObject = Array.Find(find(arg.Substring(0, dot)).GetComponents<Component>(),
				c => c.GetType().GetField(parameterMember, Members) != null || c.GetType().GetProperty(parameterMember, Members) != null);
			if (parameterObject == null) throw new FormatException("no component with " + parameterMember + " at " + arg);
			text = text.Substring(0, open);
		}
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
