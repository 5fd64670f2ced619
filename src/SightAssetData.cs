using XmlBridge;

/// <summary>
/// A sight model, named by a sight part's AssetKey.
/// </summary>
public class SightAssetData
{
	[Schema(SchemaAccess.Name)]
	public string Name;
	[Schema(SchemaAccess.External)]
	public string ModelPath;
}
