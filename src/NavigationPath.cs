using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The root of an environment's navigation: the spawn nodes in order, and the nodes drones fly
/// around and aircraft crash to.
/// </summary>
public class NavigationPath : SingletonMonoBehaviour<NavigationPath>
{
	public List<SpawnNode> spawnNodes = new List<SpawnNode>();
	public List<DroneNode> droneNodes = new List<DroneNode>();
	public List<FallNode> fallNodes = new List<FallNode>();

	void Awake()
	{
		spawnNodes = new List<SpawnNode>(GetComponentsInChildren<SpawnNode>(true));
		droneNodes = new List<DroneNode>(GetComponentsInChildren<DroneNode>(true));
		fallNodes = new List<FallNode>(GetComponentsInChildren<FallNode>(true));
	}

	/// <summary>
	/// Paths added later (a support mission's) are collected too.
	/// </summary>
	void OnTransformChildrenChanged()
	{
		Awake();
	}

	/// <summary>
	/// Each unit name the spawn nodes bring in, once.
	/// </summary>
	public List<string> GetAllSpawnUnitName()
	{
		List<string> names = new List<string>();
		foreach (SpawnNode node in spawnNodes)
		{
			if (!names.Contains(node.unitName))
			{
				names.Add(node.unitName);
			}
		}
		return names;
	}
}
