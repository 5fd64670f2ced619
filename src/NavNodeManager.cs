using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finds the environment's navigation nodes by kind and zone.
/// </summary>
public class NavNodeManager
{
	/// <summary>
	/// The nodes of type T in the zone, in scene order.
	/// </summary>
	public List<T> GetNodesInZone<T>(int zone) where T : NavigationNode
	{
		List<T> nodes = new List<T>();
		foreach (T node in Object.FindObjectsOfType<T>())
		{
			if (node.zone == zone)
			{
				nodes.Add(node);
			}
		}
		return nodes;
	}

	public List<ReloadNode> GetReloadNodesInZone(int zone)
	{
		return GetNodesInZone<ReloadNode>(zone);
	}

	public List<UnloadNode> GetUnloadNodesInZone(int zone)
	{
		return GetNodesInZone<UnloadNode>(zone);
	}

	public List<PanzerFireNode> GetPanzerFireNodesInZone(int zone)
	{
		return GetNodesInZone<PanzerFireNode>(zone);
	}

	/// <summary>
	/// The free fire node of the zone with the highest priority, the nearest to position among
	/// equals; null when every one is taken.
	/// </summary>
	public FireNode GetUnoccupiedHighestPriorityFireNode(Vector3 position, int zone)
	{
		FireNode best = null;
		foreach (FireNode node in GetNodesInZone<FireNode>(zone))
		{
			if (node.IsOccupied)
			{
				continue;
			}
			if (best == null || node.priority > best.priority
				|| (node.priority == best.priority && Vector3.Distance(position, node.Position) < Vector3.Distance(position, best.Position)))
			{
				best = node;
			}
		}
		return best;
	}
}
