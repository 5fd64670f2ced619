/// <summary>
/// A fighter hovers here WaitingTime seconds and launches missile_times missile rounds.
/// </summary>
public class FighterMissileNode : AirCraftNode
{
	public int missile_times = 1;
}
