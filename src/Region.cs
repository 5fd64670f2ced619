/// <summary>
/// A region of missions, as MissionManager.RegionDict holds it.
/// </summary>
public class Region
{
	public RegionData Data;

	public Region(RegionData data)
	{
		Data = data;
	}
}
