namespace Weapon
{
	/// <summary>
	/// The magazine fitted on a weapon.
	/// </summary>
	public class Magazine : Attachment
	{
	}
}
