using XmlBridge;

/// <summary>
/// A region of missions; a mission names its region by Name.
/// </summary>
public class RegionData
{
	[Schema(SchemaAccess.Name)]
	public string Name;
	[Schema(SchemaAccess.External)]
	public string DisplayName;
	/// <summary>A region kept out of the menus for now.</summary>
	[Schema(SchemaAccess.Shared)]
	public bool isHidden;
}
