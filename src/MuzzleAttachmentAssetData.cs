using XmlBridge;

/// <summary>
/// A muzzle attachment model, named by a muzzle part's AssetKey.
/// </summary>
public class MuzzleAttachmentAssetData
{
	[Schema(SchemaAccess.Name)]
	public string Name;
	[Schema(SchemaAccess.External)]
	public string ModelPath;
}
