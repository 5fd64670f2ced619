namespace UnitSpace
{
	/// <summary>
	/// Something that holds a place on an occupied node (a unit's navigation).
	/// </summary>
	public class Occupant
	{
	}
}
