/// <summary>
/// Data record with a name field marked Name, plus three string fields marked Shared for
/// XmlBridge's schema.
/// </summary>
public class UnitData
{
	[XmlBridge.Schema(XmlBridge.SchemaAccess.Name)]
	public string name;

    [XmlBridge.Schema(XmlBridge.SchemaAccess.Shared)]
    public string unitProp;
    [XmlBridge.Schema(XmlBridge.SchemaAccess.Shared)]
    public string unitAssetData;
    [XmlBridge.Schema(XmlBridge.SchemaAccess.Shared)]
    public string carrierData;
}
