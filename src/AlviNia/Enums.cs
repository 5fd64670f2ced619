namespace AlviNia
{
	/// <summary>
	/// The player's currencies and battle tools.
	/// </summary>
	public class Enums
	{
		public enum eCurrency
		{
			Soft,	//金币
			Hard	//钻石
		}

		public enum eTool
		{
			ToolTelephoto,
			ToolSlow,
			ToolBullet
		}
	}
}
