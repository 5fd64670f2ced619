using System.Collections.Generic;
using UnityEngine;

namespace UnitSpace
{
	/// <summary>
	/// A scripted start for the unit spawned on this node: it walks to each node in turn before it
	/// fights.
	/// </summary>
	public class ScriptSequence : MonoBehaviour
	{
		public List<NavigationNode> nodes = new List<NavigationNode>();

		public int TaskCount
		{
			get { return nodes.Count; }
		}
	}
}
