namespace Weapon
{
	/// <summary>
	/// The sight fitted on a weapon.
	/// </summary>
	public class Sight : Attachment
	{
		public SightAssetData AssetData;
	}
}
