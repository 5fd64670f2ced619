using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A point of an environment's navigation graph. linkedNodes are the nodes a unit may go on to
/// from here; zone groups the nodes of one part of the environment.
/// </summary>
public class NavigationNode : MonoBehaviour
{
	public List<NavigationNode> linkedNodes = new List<NavigationNode>();
	public int zone;

	public Vector3 Position
	{
		get { return transform.position; }
	}

	/// <summary>
	/// The shortest way along linked nodes from this node to target, both ends included (this node
	/// alone when target is this node); null when target can't be reached.
	/// </summary>
	public List<NavigationNode> GetPath(NavigationNode target)
	{
		Dictionary<NavigationNode, float> distance = new Dictionary<NavigationNode, float>();
		Dictionary<NavigationNode, NavigationNode> previous = new Dictionary<NavigationNode, NavigationNode>();
		List<NavigationNode> open = new List<NavigationNode>();
		distance[this] = 0f;
		open.Add(this);
		while (open.Count > 0)
		{
			NavigationNode node = open[0];
			foreach (NavigationNode candidate in open)
			{
				if (distance[candidate] < distance[node])
				{
					node = candidate;
				}
			}
			open.Remove(node);
			if (node == target)
			{
				List<NavigationNode> path = new List<NavigationNode>();
				for (NavigationNode step = target; step != this; step = previous[step])
				{
					path.Insert(0, step);
				}
				path.Insert(0, this);
				return path;
			}
			foreach (NavigationNode next in node.linkedNodes)
			{
				if (next == null) continue;
				float d = distance[node] + Vector3.Distance(node.Position, next.Position);
				float known;
				if (!distance.TryGetValue(next, out known) || d < known)
				{
					distance[next] = d;
					previous[next] = node;
					if (!open.Contains(next)) open.Add(next);
				}
			}
		}
		return null;
	}
}
