using System.Collections.Generic;
using UnitSpace;

/// <summary>
/// A place to fight from. Units take the free node of highest priority; cover is the breakable
/// object in front of it, if any.
/// </summary>
public class FireNode : EnemyNode, IOccupiedNode
{
	public int priority;
	public FracturedChunk cover;

	private List<Occupant> m_occupants = new List<Occupant>();

	public bool IsOccupied
	{
		get { return m_occupants.Count > 0; }
	}

	public void AddOccupant(Occupant occupant)
	{
		if (!m_occupants.Contains(occupant)) m_occupants.Add(occupant);
	}

	public void RemoveOccupant(Occupant occupant)
	{
		m_occupants.Remove(occupant);
	}

	/// <summary>
	/// Whether the node's cover has been shot to pieces.
	/// </summary>
	public bool IsFracturedBreak()
	{
		return cover != null && cover.isBreak;
	}
}
