/// <summary>
/// A plain object of which the game holds one, made on first use.
/// </summary>
public class Singleton<T> where T : class, new()
{
	private static T s_instance;

	public static T Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new T();
			}
			return s_instance;
		}
	}

	public static void ClearInstance()
	{
		s_instance = null;
	}
}
