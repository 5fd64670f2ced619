namespace Weapon
{
	/// <summary>
	/// The muzzle attachment fitted on a weapon.
	/// </summary>
	public class MuzzleAttachment : Attachment
	{
		public MuzzleAttachmentAssetData AssetData;
	}
}
