using XmlBridge;

/// <summary>
/// What opens a mission: the stars in all and the player level it needs. A mission lists the
/// names of the unlocks it leads to in its Unlocks.
/// </summary>
public class UnlockData
{
	[Schema(SchemaAccess.Name)]
	public string Name;
	[Schema(SchemaAccess.External)]
	public string Mission;
	[Schema(SchemaAccess.External)]
	public int Star;
	[Schema(SchemaAccess.External)]
	public int Level;
}
