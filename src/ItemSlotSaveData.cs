/// <summary>
/// The saved state of a weapon slot.
/// </summary>
public class ItemSlotSaveData
{
	public enum AutoUpgradeStatus
	{
		NONE,
		UPGRADING,
		HAVEDONE
	}
}
