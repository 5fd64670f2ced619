namespace Weapon
{
	/// <summary>
	/// How far a shot reaches and how many surfaces it goes through before it stops.
	/// </summary>
	public class ProjectileData
	{
		public static readonly ProjectileData DefaultData = new ProjectileData();

		public float MaxDistance = 2000f;
		public int MaxHits = 1;
	}
}
