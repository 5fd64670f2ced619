/// <summary>
/// A fighter hovers here WaitingTime seconds, launching missiles_times missile rounds when
/// isFireMissiles is set.
/// </summary>
public class FighterStayNode : AirCraftNode
{
	public bool isFireMissiles;
	public int missiles_times;
}
