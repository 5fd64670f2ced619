using UnitSpace;

/// <summary>
/// A node that units reserve while they go to it and hold while they stand on it.
/// </summary>
public interface IOccupiedNode
{
	void AddOccupant(Occupant occupant);
	void RemoveOccupant(Occupant occupant);
}
