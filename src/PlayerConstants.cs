using XmlBridge;

/// <summary>
/// The one row of Data/PlayerConstants.
/// </summary>
public class PlayerConstants
{
	[Schema(SchemaAccess.External)]
	public int MissionStarCount;
}
