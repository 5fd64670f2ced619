using XmlBridge;

/// <summary>
/// A weapon model: Name is the key a weapon's AssetKey names.
/// </summary>
public class RangedWeaponAssetData
{
	[Schema(SchemaAccess.Name)]
	public string Name;
	[Schema(SchemaAccess.External)]
	public string ModelPath;
}
