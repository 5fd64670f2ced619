/// <summary>
/// Holds the ResourceManager; its object, "Singleton AssetManager", is kept across level loads.
/// </summary>
public class AssetManager : SingletonSpawningMonoBehaviour<AssetManager>
{
	private ResourceManager m_resourceManager = new ResourceManager();

	public ResourceManager ResourceManager
	{
		get { return m_resourceManager; }
	}

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
}
