/// <summary>
/// A fighter hovers here WaitingTime seconds and fires its turret.
/// </summary>
public class FighterFireNode : AirCraftNode
{
}
