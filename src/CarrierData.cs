/// <summary>
/// What a carrier transports: capability soldiers, seat i on born point bornPointIds[i], the
/// first three seats with their own unit, wait and ground index and the rest with those of seat 3.
/// </summary>
public class CarrierData
{
	[XmlBridge.Schema(XmlBridge.SchemaAccess.Name)]
	public string name;

	[XmlBridge.Schema(XmlBridge.SchemaAccess.Shared)]
	public int capability;
	/// <summary>
	/// 0 to 2 the left (or right) side, 3 the back, 4 and up the other side.
	/// </summary>
	[XmlBridge.Schema(XmlBridge.SchemaAccess.Shared)]
	public int[] bornPointIds = new int[0];
	/// <summary>
	/// How many times it comes back with soldiers; -1 without end.
	/// </summary>
	[XmlBridge.Schema(XmlBridge.SchemaAccess.Shared)]
	public int transportTimes = -1;

	[XmlBridge.Schema(XmlBridge.SchemaAccess.Shared)]
	public string enemyUnit0;
	[XmlBridge.Schema(XmlBridge.SchemaAccess.Shared)]
	public string enemyUnit1;
	[XmlBridge.Schema(XmlBridge.SchemaAccess.Shared)]
	public string enemyUnit2;
	[XmlBridge.Schema(XmlBridge.SchemaAccess.Shared)]
	public string enemyUnit3;
	[XmlBridge.Schema(XmlBridge.SchemaAccess.Shared)]
	public float enemyWaitTime0;
	[XmlBridge.Schema(XmlBridge.SchemaAccess.Shared)]
	public float enemyWaitTime1;
	[XmlBridge.Schema(XmlBridge.SchemaAccess.Shared)]
	public float enemyWaitTime2;
	[XmlBridge.Schema(XmlBridge.SchemaAccess.Shared)]
	public float enemyWaitTime3;
	[XmlBridge.Schema(XmlBridge.SchemaAccess.Shared)]
	public int enemyDGroundIndex0;
	[XmlBridge.Schema(XmlBridge.SchemaAccess.Shared)]
	public int enemyDGroundIndex1;
	[XmlBridge.Schema(XmlBridge.SchemaAccess.Shared)]
	public int enemyDGroundIndex2;
	[XmlBridge.Schema(XmlBridge.SchemaAccess.Shared)]
	public int enemyDGroundIndex3;

	public int getBornPointId(int seat)
	{
		return bornPointIds[seat];
	}
}
