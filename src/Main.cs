using UnityEngine;

/// <summary>
/// The game's start object, kept across level loads.
/// </summary>
public class Main : SingletonMonoBehaviour<Main>
{
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
}
