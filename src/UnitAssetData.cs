/// <summary>
/// The model of a unit: the root skeleton's resource path and the path of each part. A part left
/// out of the row is empty and is not attached.
/// </summary>
public class UnitAssetData
{
	/// <summary>
	/// Only this field carries the Name access; every part path below it, root included, is marked
	/// Shared.
	/// </summary>
	[XmlBridge.Schema(XmlBridge.SchemaAccess.Name)]
	public string name;

	/// <summary>
	/// Every path here starts as string.Empty rather than null, so code that reads an unset part
	/// gets an empty string. It can test that with string.IsNullOrEmpty or pass it to
	/// GetBodypartName without a null check.
	/// </summary>
	[XmlBridge.Schema(XmlBridge.SchemaAccess.Shared)]
	public string root = string.Empty;
	[XmlBridge.Schema(XmlBridge.SchemaAccess.Shared)]
	public string body = string.Empty;
	[XmlBridge.Schema(XmlBridge.SchemaAccess.Shared)]
	public string head = string.Empty;
	[XmlBridge.Schema(XmlBridge.SchemaAccess.Shared)]
	public string arm = string.Empty;
	[XmlBridge.Schema(XmlBridge.SchemaAccess.Shared)]
	public string weapon = string.Empty;
	[XmlBridge.Schema(XmlBridge.SchemaAccess.Shared)]
	public string hat = string.Empty;
	[XmlBridge.Schema(XmlBridge.SchemaAccess.Shared)]
	public string scarf = string.Empty;
	[XmlBridge.Schema(XmlBridge.SchemaAccess.Shared)]
	public string helmet = string.Empty;
	[XmlBridge.Schema(XmlBridge.SchemaAccess.Shared)]
	public string helmetShield = string.Empty;
	[XmlBridge.Schema(XmlBridge.SchemaAccess.Shared)]
	public string faceGlasses = string.Empty;
	[XmlBridge.Schema(XmlBridge.SchemaAccess.Shared)]
	public string bodyArmor = string.Empty;
	[XmlBridge.Schema(XmlBridge.SchemaAccess.Shared)]
	public string radio = string.Empty;
	[XmlBridge.Schema(XmlBridge.SchemaAccess.Shared)]
	public string dagger = string.Empty;
	[XmlBridge.Schema(XmlBridge.SchemaAccess.Shared)]
	public string hair = string.Empty;
	[XmlBridge.Schema(XmlBridge.SchemaAccess.Shared)]
	public string clothes = string.Empty;
	[XmlBridge.Schema(XmlBridge.SchemaAccess.Shared)]
	public string grenade = string.Empty;
	[XmlBridge.Schema(XmlBridge.SchemaAccess.Shared)]
	public string bombBelt = string.Empty;
	[XmlBridge.Schema(XmlBridge.SchemaAccess.Shared)]
	public string bombPack = string.Empty;
	[XmlBridge.Schema(XmlBridge.SchemaAccess.Shared)]
	public string cartridgeBelt = string.Empty;
	[XmlBridge.Schema(XmlBridge.SchemaAccess.Shared)]
	public string grenadeBelt = string.Empty;
	[XmlBridge.Schema(XmlBridge.SchemaAccess.Shared)]
	public string medicPack = string.Empty;
	[XmlBridge.Schema(XmlBridge.SchemaAccess.Shared)]
	public string radioPack = string.Empty;
	[XmlBridge.Schema(XmlBridge.SchemaAccess.Shared)]
	public string toolBelt = string.Empty;
	[XmlBridge.Schema(XmlBridge.SchemaAccess.Shared)]
	public string fatigueDress = string.Empty;
	[XmlBridge.Schema(XmlBridge.SchemaAccess.Shared)]
	public string beard = string.Empty;

	/// <summary>
	/// The part's name: the last element of its path, "Units/Weapons/Rifle" gives "Rifle".
	/// </summary>
	public static string GetBodypartName(string path)
	{
		// LastIndexOf returns -1 when there is no slash, so the +1 makes the whole string the
		// name: "Rifle" gives "Rifle", and an empty part path gives "" back. A path ending in a
		// slash, such as "Units/", gives "", and a null path throws NullReferenceException.
		return path.Substring(path.LastIndexOf('/') + 1);
	}
}
