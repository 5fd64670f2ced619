using XmlBridge;

/// <summary>
/// A row of Data/MissionDataSupport: the navigation path prefabs a support mission, named by Name,
/// loads; PathCount of Path0 to Path10 are used.
/// </summary>
public class SupportConfig
{
	[Schema(SchemaAccess.Name)]
	public string Name;
	[Schema(SchemaAccess.External)]
	public int PathCount;
	[Schema(SchemaAccess.External)]
	public string Path0;
	[Schema(SchemaAccess.External)]
	public string Path1;
	[Schema(SchemaAccess.External)]
	public string Path2;
	[Schema(SchemaAccess.External)]
	public string Path3;
	[Schema(SchemaAccess.External)]
	public string Path4;
	[Schema(SchemaAccess.External)]
	public string Path5;
	[Schema(SchemaAccess.External)]
	public string Path6;
	[Schema(SchemaAccess.External)]
	public string Path7;
	[Schema(SchemaAccess.External)]
	public string Path8;
	[Schema(SchemaAccess.External)]
	public string Path9;
	[Schema(SchemaAccess.External)]
	public string Path10;
}
