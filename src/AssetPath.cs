using XmlBridge;

/// <summary>
/// A row naming the resource path of an asset by its key (Data/MagazineAssetPath,
/// Data/ProjectileModelAssetPath).
/// </summary>
public class AssetPath
{
	[Schema(SchemaAccess.Name)]
	public string Name;
	[Schema(SchemaAccess.External)]
	public string Path;
}
