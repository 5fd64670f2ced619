/// <summary>
/// The kind of mind a unit gets: the soldier kinds fight through WarriorLogicExecutor, Vehicle
/// through VehicleLogicExcutor; Heli gets no executor.
/// </summary>
public enum UnitMindType
{
	Grunt,
	Sergeant,
	SergeantSniper,
	Commando,
	Special,
	Boss,
	BonusTarget,
	Vehicle,
	Heli,
}
