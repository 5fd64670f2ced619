namespace AlviNia
{
	/// <summary>
	/// The game's shared strings; the files name it but read nothing from it.
	/// </summary>
	public static class Strings
	{
	}
}
