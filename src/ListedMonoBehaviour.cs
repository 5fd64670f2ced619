using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A component whose live instances are listed in All, from Awake to OnDestroy.
/// </summary>
public class ListedMonoBehaviour<T> : MonoBehaviour where T : ListedMonoBehaviour<T>
{
	public static readonly List<T> All = new List<T>();

	protected virtual void Awake()
	{
		All.Add((T)this);
	}

	protected virtual void OnDestroy()
	{
		All.Remove((T)this);
	}
}
