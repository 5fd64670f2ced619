/// <summary>
/// A fighter hovers here WaitingTime seconds and releases drone_num drones of the unit named drone.
/// </summary>
public class FighterDroneNode : AirCraftNode
{
	public string drone = string.Empty;
	public int drone_num = 1;
}
