namespace Weapon
{
	/// <summary>
	/// Makes weapons from the data: the game holds one (Singleton&lt;Factory&gt;), which EnterGame drops
	/// when a game starts.
	/// </summary>
	public class Factory
	{
		/// <summary>
		/// The weapon's data with its parts, or null for an unknown name.
		/// </summary>
		public static RangedWeaponConfigTable GetWeaponConfigTable(string weaponName)
		{
			return SingletonMonoBehaviour<ConfigDataManager>.Instance.GetRangedWeaponConfigTable(weaponName);
		}
	}
}
