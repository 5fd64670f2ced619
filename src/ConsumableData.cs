using System;

public class ConsumableData
{
	/// <summary>
	/// Flags: the consumables active at once are or-ed together.
	/// </summary>
	[Flags]
	public enum eConsumableType
	{
		None = 0,
		HollowPoint = 1,
	}
}
